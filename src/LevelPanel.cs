/*
 * Level picker for the centred chapter. On first use, ShowLevel builds the item list by adding a
 * clickable LevelItem to each child of tranLevelItems. Each call then refreshes every item's lock
 * from the chapter's save slots and gives it the chapter card's label. Picking an unlocked item
 * rewrites that label, closes the panel and stores the pick in the matching MainPanel card's
 * chooseLevel, which MainPanel reads when the game starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class LevelPanel : MonoBehaviour {
    public UIButton btnClose;
    public Transform tranLevelItems;

    //关卡引用列表
    private List<LevelItem> listLevelItem;
	// Use this for initialization
    private void Init()
    {
        btnClose.OnBindEventClick(OnClick);
        AddLevelItem();

    }
    //查找关卡实例
    void AddLevelItem()
    {
        listLevelItem = new List<LevelItem>();
        for (int i = 0; i < tranLevelItems.childCount; i++)
        {
            LevelItem item = tranLevelItems.GetChild(i).gameObject.AddComponent<LevelItem>();
            listLevelItem.Add(item);

            // Level ids are 1-based, matching the level numbers shown in labels.
            item.SetLevelId(i + 1);

        }
    }
    private void OnClick(GameObject go)
    {
        if (btnClose.gameObject == go)
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowLevel(int index,Text myText)
    {
        if (listLevelItem==null)
        {
            Init();
        }
        // The panel is activated before the loop. OnEnable's UpdateItem therefore shows every lock
        // first, and ShowLock below then sets the real state.
        gameObject.SetActive(true);
        // Turns the chapter index into a 1-based slot base. Chapter 2 gives 11, so item i reads
        // slot 10 + i.
        index = index * 5 + 1;
        //刷新关卡锁
        for (int i = 0; i < listLevelItem.Count; i++)
        {
            listLevelItem[i].SetLevelId(i + 1);
            // Every item shares the chapter card's Text, so whichever item is picked rewrites that
            // card's label.
            listLevelItem[i].textLevel = myText;
            if (PlayerData.Instance.pLevelLock[index + i - 1] == 1)
            {
                listLevelItem[i].ShowLock(false);
            }
            else
            {
                listLevelItem[i].ShowLock(true);
            }
        }
    }

    public class LevelItem : UIButton {
        private GameObject goLock;
        private int levelId;
        private bool bLock;
        public Text textLevel;
        private void Awake()
        {
            goLock = transform.Find("imgLock").gameObject;
        }

        private void OnEnable()
        {
            UpdateItem();
        }

        public void SetLevelId(int _levelId)
        {
            levelId = _levelId;
        }

        public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            // bLock is only set by ShowLock, so it reflects the last ShowLevel refresh.
            if (bLock)
            {
                TipPanel tipPanel = (TipPanel)UIManage.Instance.GetPanel("TipPanel");
                tipPanel.RemindText("关卡未解锁");
            }else{                
                textLevel.text = "当前关卡" + (PageView.instance.DragLevel + 1).ToString() + "-" + levelId.ToString();
                MainPanel mMainPanel = (MainPanel)UIManage.Instance.GetPanel("MainPanel");
                mMainPanel.levelPanel.gameObject.SetActive(false);
                mMainPanel.levelItemArray[PageView.instance.DragLevel].chooseLevel = levelId;
            }
            
        }
        /// <summary>
        /// Only the icon is switched on here; bLock keeps its old value until ShowLock sets it.
        /// </summary>
        public void UpdateItem() {
            goLock.SetActive(true);
        }
        //是否锁住
        public void ShowLock(bool show) {
            goLock.SetActive(show);
            bLock = show;
        }
    }

}
