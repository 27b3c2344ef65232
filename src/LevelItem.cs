/*
 * Drives one chapter card on the main screen. On start it finds the highest unlocked of the
 * chapter's five levels, writes it to the card label and chooseLevel, and saves. A click on the
 * centred card opens the shared level panel, which is handed this label to rewrite.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : UIBase {
    private UIButton btn_Choose;
    private MainPanel mMainPanel;
    public Text textLevel;
    private GameObject mLock;
    public int ID;
    public int chooseLevel;
    // Use this for initialization
    void Start()
    {
        btn_Choose = transform.Find("BtnLevel").GetComponent<UIButton>();
        btn_Choose.OnBindEventUp(OnClick);

        textLevel = transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
        mMainPanel = (MainPanel)UIManage.Instance.GetPanel("MainPanel");

        mLock = transform.Find("Lock").gameObject;
        UnLock();
        chooseLevel = 1;
        // Scans the five lock slots from last to first, so the first hit is the furthest unlocked
        // level: with ID 2 and slot 8 unlocked (i = 3), the label ends in 2-4 and chooseLevel is
        // 4. If no slot is unlocked, chooseLevel stays 1.
        for (int i = 4; i >= 0; i--)
        {
            int levelNum = (ID - 1) * 5 + i;
            if (PlayerData.Instance.pLevelLock[levelNum] == 1)
            {
                textLevel.text = "当前关卡" + ID.ToString() + "-" + (i + 1).ToString();
                chooseLevel = i + 1;
                if (ID == 1)
                {
                    PlayerData.Instance.pLevel = i;
                }
                PlayerData.Instance.Save();

                break;
            }
        }
    }

    public void ChangeLevelText()
    {
        textLevel.text = "当前关卡" + ID.ToString() + "-" + chooseLevel.ToString();
    }
    public void UnLock()
    {
        // Only the chapter's first slot decides the lock icon; ID 3 reads slot 10.
        int levelNum = (ID - 1) * 5;
        if (PlayerData.Instance.pLevelLock[levelNum] == 1)
        {
            mLock.SetActive(false);
        }
    }
    private void OnClick(GameObject go)
    {

        if (btn_Choose.gameObject == go)
        {
            // -1 means no chapter is centred. ID is 1-based while DragLevel is 0-based, so only
            // the centred card opens the panel.
            if (PageView.instance.DragLevel == -1)
            {
                return;
            }

            if (ID != PageView.instance.DragLevel + 1)
            {
                return;
            }
            mMainPanel.levelPanel.ShowLevel(PageView.instance.DragLevel, textLevel);
        }
    }
}
