/*
 * Horizontal pager for the chapter cards. A drag moves tranMovePanel with the pointer and shrinks
 * the cards. On release, a drag longer than maxDragDis snaps the panel one page (fPageWidth) and
 * moves curChapterId, kept between 0 and 4; a shorter drag lets Update ease the panel back to its
 * start. curChapterId starts at 2 and is read by other screens through the static instance and
 * DragLevel. It also sets each card's scale by that card's distance from the centred one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class PageView : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform tranMovePanel;
    public float fPageWidth = 300;
    public float maxDragDis = 100;

    private Vector2 beginDragPos;
    private float dragDis;
    private Vector3 panelBeginPos;

    private int curChapterId = 2;//当前章节ID
    /// <summary>
    /// Scale multipliers by distance from the centred chapter; cards 3 or more away take the last.
    /// </summary>
    private float[] chapterScaleNum = new float[4] { 1f, 0.8f, 0.6f, 0.4f };
    private bool isMoveBack = false;
    //采取非及时停止回弹滑动
    private float moveBackSpeed = 5f;
    private float minScaleForChapterItem = 0.8f;
    private List<ChapterItem> listTranChapterItem;

    public static PageView instance;

    /// <summary>
    /// The centred chapter.
    /// </summary>
    public int DragLevel
    {
        get { return curChapterId; }
        set { curChapterId = value; }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Pages straight to chapter index, centring its card.
    /// </summary>
    public void DragNextLevel(int index)
    {
        curChapterId = index;
        Vector3 pos = tranMovePanel.localPosition;
        // Negating the card's local x puts that card at the panel's origin.
        pos.x = -tranMovePanel.GetChild(index).localPosition.x;
        tranMovePanel.localPosition = pos;
        SetChapterItemScale(1);
    }

    void Start()
    {
        listTranChapterItem = new List<ChapterItem>();
        for (int i = 0; i < tranMovePanel.childCount; i++)
        {
            // Children without a ChapterItem are skipped and are never scaled.
            ChapterItem item = tranMovePanel.GetChild(i).GetComponent<ChapterItem>();
            if (item)
            {
                listTranChapterItem.Add(item);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        beginDragPos = eventData.position;
        // A drag during a spring-back starts from the page it was springing back to.
        if (!isMoveBack)
        {
            panelBeginPos = tranMovePanel.localPosition;
        }
        isMoveBack = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        dragDis = eventData.position.x - beginDragPos.x;
        // Only horizontal pointer movement counts, measured from where the drag began.
        tranMovePanel.localPosition = panelBeginPos + Vector3.right * dragDis;
        UpdateChapterItemScale();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragDis = eventData.position.x - beginDragPos.x;
        print(this.GetType().ToString() + "/OnEndDrag/" + dragDis);
        if (dragDis > maxDragDis && curChapterId > 0)
        {
            // The snap is measured from the drag-start position, not the dragged one, so the panel
            // lands exactly one page over.
            tranMovePanel.localPosition = panelBeginPos + Vector3.right * fPageWidth;
            curChapterId--;
            if (curChapterId < 0)
            {
                curChapterId = 0;
            }
            SetChapterItemScale(1);
        }
        else if (dragDis < (-maxDragDis) && curChapterId < 4)
        {
            tranMovePanel.localPosition = panelBeginPos - Vector3.right * fPageWidth;
            curChapterId++;
            if (curChapterId > 4)
            {
                curChapterId = 4;
            }
            SetChapterItemScale(1);
        }
        else
        {
            isMoveBack = true;
        }
    }

    void UpdateChapterItemScale()
    {
        // Shrinks linearly with drag distance. 150 of a 300 page gives 1 - 0.5 * 0.2 = 0.9, a full
        // page gives 0.8, and longer drags keep shrinking.
        float scaleFactor = 1f - Mathf.Abs(tranMovePanel.localPosition.x - panelBeginPos.x) / fPageWidth * (1f - minScaleForChapterItem);
        SetChapterItemScale(scaleFactor);
    }

    void SetChapterItemScale(float scaleFactor)
    {
        foreach (var item in listTranChapterItem)
        {
            int distance = Mathf.Abs(item.ChapterId - curChapterId);
            // For example, a factor of 0.9 at distance 1 gives 0.9 * 0.8 = 0.72.
            item.transform.localScale = Vector3.one * scaleFactor * chapterScaleNum[Mathf.Min(distance, chapterScaleNum.Length - 1)];
        }
    }

    void Update()
    {
        MoveBack();
    }

    void MoveBack()
    {
        if (isMoveBack)
        {
            if (Vector3.Distance(panelBeginPos, tranMovePanel.localPosition) < 0.5f)
            {
                isMoveBack = false;
                SetChapterItemScale(1);
            }
            else
            {
                // Each frame closes a fraction (deltaTime * 5) of the remaining gap, so the motion
                // slows near the target. It stops within 0.5 units and resets all scales to full.
                tranMovePanel.localPosition = Vector3.Lerp(tranMovePanel.localPosition, panelBeginPos, Time.deltaTime * moveBackSpeed);
            }
        }
    }


}
