/*
 * Runs a one-shot chest. Show plays a sound and shows the closed chest. The ad button clears
 * GamePanel.b_UseBox and draws a prize with ChouJiang, and the back and hide buttons clear the
 * same flag and close the panel. ChouJiang swaps in the open image, rolls one number and grants a
 * skin, coins or a prop through PlayerData.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxPanel : UIBase
{
    public UIButton btn_Back;
    public UIButton btn_Hide;
    public UIButton btn_Ad;
    public Image closeIma;
    public Image openIma;
    public Text text_Num;
    /// <summary>
    /// Looked up from UIManage on the first click and reused after that.
    /// </summary>
    GamePanel mGamePanel;
    public override void Init()
    {
        btn_Ad.OnBindEventClick(OnClick);
        btn_Back.OnBindEventClick(OnClick);
        btn_Hide.OnBindEventClick(OnClick);
        base.Init();
    }

    void OnClick(GameObject go)
    {
        if (btn_Ad.gameObject == go)
        {
            if (mGamePanel == null)
            {
                mGamePanel = UIManage.Instance.GetPanel("GamePanel") as GamePanel;
            }
            // With the flag cleared, later GamePanel.AgainGame calls do not reopen this panel
            // until something sets it again.
            mGamePanel.b_UseBox = false;
            ChouJiang();
        }
        else if (btn_Back.gameObject == go || btn_Hide.gameObject == go)
        {
            if (mGamePanel == null)
            {
                mGamePanel = UIManage.Instance.GetPanel("GamePanel") as GamePanel;
            }
            mGamePanel.b_UseBox = false;
            Hide();
        }
    }

    public override void Show()
    {
        SEHAudioManager.Instance.PlayAudio("ui_getaward", false, true, AudioType.Sound);
        closeIma.gameObject.SetActive(true);
        openIma.gameObject.SetActive(false);
        base.Show();
    }
    public void ChouJiang()
    {
        closeIma.gameObject.SetActive(false);
        openIma.gameObject.SetActive(true);
        text_Num.text = string.Empty;
        // Integer Random.Range excludes its upper bound, so num runs from 1 to 999. Values 1–49
        // target skin 4, 50–99 skin 6, 100–274 a prop, 275–374 give 1000 coins and 375–999 give
        // 500 coins; for example, a roll of 300 pays 1000.
        int num = Random.Range(1, 1000);
        if (num < 50)
        {
            int i = 4;
            // pLockList is zero-based, so skin i sits at index i - 1, and a skin that is already
            // owned is paid out as 50 coins.
            if (PlayerData.Instance.pLockList[i - 1] == 1)
            {
                openIma.sprite = Resources.Load<SpriteHolder>("Image/BoxPanel/Coin").pSprite;
                text_Num.text = "50";
                PlayerData.Instance.pMoney += 50;
                PlayerData.Instance.Save();
            }
            else
            {
                openIma.sprite = Resources.Load<SpriteHolder>("Image/BoxPanel/Skin" + i).pSprite;
                PlayerData.Instance.pLockList[i - 1] = 1;
            }
        }
        else if (num < 100)
        {
            int i = 6;
            if (PlayerData.Instance.pLockList[i - 1] == 1)
            {
                openIma.sprite = Resources.Load<SpriteHolder>("Image/BoxPanel/Coin").pSprite;
                text_Num.text = "50";
                PlayerData.Instance.pMoney += 50;
                PlayerData.Instance.Save();
            }
            else
            {
                openIma.sprite = Resources.Load<SpriteHolder>("Image/BoxPanel/Skin" + i).pSprite;
                PlayerData.Instance.pLockList[i - 1] = 1;
            }
        }
        else if (num < 275)
        {
            // The integer range 1 to 3 yields 1 or 2, picking the magnet or the giant prop, and
            // GamePanel's counters are then refreshed to match.
            int i = Random.Range(1, 3);
            openIma.sprite = Resources.Load<SpriteHolder>("Image/BoxPanel/Prop" + i).pSprite;
            if (i == 1)
            {
                PlayerData.Instance.MagnetCount++;
            }
            else if (i == 2)
            {
                PlayerData.Instance.GiantCount++;
            }
            GamePanel panel = UIManage.Instance.GetPanel("GamePanel") as GamePanel;
            panel.refreshText();
            Debug.Log("奖励道具");
        }
        else if (num < 375)
        {
            openIma.sprite = Resources.Load<SpriteHolder>("Image/BoxPanel/Coin").pSprite;
            Debug.Log("奖励金币");
            text_Num.text = "1000";
            PlayerData.Instance.pMoney += 1000;
        }
        else if (num < 1000)
        {
            openIma.sprite = Resources.Load<SpriteHolder>("Image/BoxPanel/Coin").pSprite;
            Debug.Log("奖励金币");
            text_Num.text = "500";
            PlayerData.Instance.pMoney += 500;
        }
        // This save also stores the skin unlocks and coin rewards from the branches that do not
        // save on their own.
        PlayerData.Instance.Save();
    }
}
