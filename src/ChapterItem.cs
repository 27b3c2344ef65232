/*
 * Displays one chapter entry. SetParameter stores the chapter number and a click callback, then
 * loads the title sprite, writes the level label and shows the lock overlay, while Start binds the
 * chapter button to that callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterItem : MonoBehaviour
{
    public int chapterID;
    RectTransform rectTran;
    public Image imgTitle;
    public Text txtlevel;
    public UIButton btnChapter;
    public GameObject goLock;

    Global.VoidDelegate delegateBtnChapter;
    private int maxChapterNum = 5;
    private string[] strChapterNum = new[] { "一", "二", "三", "四", "五" };
    private string[] strChapterName = new[] { "冰雪奇缘", "冰雪奇缘", "冰雪奇缘", "冰雪奇缘", "冰雪奇缘" };

    public int ChapterId => chapterID;

    void Awake()
    {
        rectTran = transform.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Must run before the button is clicked, since OnBtnChapter invokes the stored delegate and a
    /// null delegate would throw.
    /// </summary>
    public void SetParameter(int _chapterID, Global.VoidDelegate voidDelegate)
    {
        chapterID = _chapterID;
        delegateBtnChapter = voidDelegate;

        SetChapterTitle();
        SetLevelText();
        SetLockOfChapter(true);
    }

    void Start()
    {
        btnChapter.OnBindEventClick(OnBtnChapter);
    }

    void SetChapterTitle()
    {
        // The path embeds the id, so chapter 3 loads Image/MainPanel/Chapter3Name.
        imgTitle.sprite = Resources.Load<SpriteHolder>(string.Format("Image/MainPanel/Chapter{0}Name", chapterID)).pSprite;
    }

    void SetLevelText()
    {
        // Always names the first level of the chapter; for chapter 2 the label ends in 2-1.
        txtlevel.text = string.Format("当前关卡：{0}-1", chapterID);
    }

    void OnBtnChapter(GameObject go)
    {
        delegateBtnChapter.Invoke();
    }

    void SetLockOfChapter(bool isLock)
    {
        if (isLock)
        {
            goLock.SetActive(true);
        }
        else
        {
            goLock.SetActive(false);
        }

    }
}
