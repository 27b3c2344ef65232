/*
 * Drives the in-run HUD, whose buttons start or resume the player at the current sub-stage speed,
 * spend props, pause and finish. sLevelNum indexes both the levelLine markers and LevelManger's
 * arrayLevel; SuccessSmallLevel advances it and InitLevelLine resets it. AgainGame stops the
 * player and, when b_UseBox is set, opens BoxPanel, and coinCount is either paid out by AddCoin or
 * shown by ResultGame.
 */
using System.Security.Cryptography.X509Certificates;
using Auto;
using Global;
using UnityEngine;
using UnityEngine.UI;
using Sequence = DG.Tweening.Sequence;

public class GamePanel : UIBase
{
    public UIButton clickStart;
    public UIButton clickAgain;
    public UIButton btnPause;
    public UIButton btnMagnet;
    public UIButton btnGaint;
    public UIButton btnFinish;
    public Text propText;
    public Text magnetCountText;
    public Text giantCountText;
    public Text nText;
    public Text lText;
    public Player mPlayer;
    ResultPanel mResultPanel;
    BoxPanel mBoxPanel;
    /// <summary>
    /// Runs from 0 to 4, since SuccessSmallLevel never raises it past 4.
    /// </summary>
    public int sLevelNum;
    [HideInInspector]
    public int rCount;
    [HideInInspector]
    public int coinCount;
    public int propCount;
    public GameObject[] levelLine;
    /// <summary>
    /// When set, AgainGame opens BoxPanel, and BoxPanel clears it when used or closed.
    /// </summary>
    public bool b_UseBox;
    public GameObject finishPanel;



    public override void Init()
    {
        sLevelNum = 0;
        clickStart.OnBindEventClick(ClickButton);
        btnMagnet.OnBindEventClick(ClickButton);
        btnGaint.OnBindEventClick(ClickButton);
        clickAgain.OnBindEventClick(ClickButton);
        btnPause.OnBindEventClick(ClickButton);
        btnFinish.OnBindEventClick(ClickButton);
        // GameController's PlayerScript must already be assigned, as LoadingPanel.ILoadLevel does;
        // otherwise mPlayer is null.
        mPlayer = GameController.GetInstance().PlayerScript;
        base.Init();
    }

    public void InitInfo()
    {
        propText.text = "0";
        coinCount = 0;
        rCount = 0;
        propCount = 0;
        b_UseBox = false;
        clickAgain.gameObject.SetActive(false);
        clickStart.gameObject.SetActive(true);
        

    }

    void ClickButton(GameObject go)
    {
        if (go == clickStart.gameObject)
        {
            clickStart.gameObject.SetActive(false);
            // The speed comes from the current sub-stage entry, so sLevelNum must be a valid index
            // into arrayLevel.
            float speed = LevelManger.Instance.nowLevel.arrayLevel[sLevelNum].playerMoveSpeed;
            mPlayer.ChangeSpeed(PlayerState.Idle, speed);

        }
        else if (go == btnMagnet.gameObject)
        {
            // A currentSpeed of zero means the player is stopped, as after AgainGame or
            // FinishGame, so no prop is spent then.
            if (PlayerData.Instance.MagnetCount > 0 && GameController.GetInstance().PlayerScript.currentSpeed != 0)
            {
                // While a magnet is active, this returns before the count drops, so pressing again
                // spends nothing.
                if (mPlayer.bMagnet)
                    return;
                PlayerData.Instance.MagnetCount--;
                PlayerData.Instance.Save();
                magnetCountText.text = "x" + PlayerData.Instance.MagnetCount;
                mPlayer.MagnetShow(true);
            }

        }
        else if (go == btnGaint.gameObject)
        {
            if (PlayerData.Instance.GiantCount > 0 && GameController.GetInstance().PlayerScript.currentSpeed != 0)
            {
                // This compares against the exact scale passed to PlayerGiant below, so both
                // values must change together.
                if (mPlayer.transform.localScale.x == 1.5)
                    return;
                PlayerData.Instance.GiantCount--;
                PlayerData.Instance.Save();
                giantCountText.text = "x" + PlayerData.Instance.GiantCount;
                mPlayer.PlayerGiant(1.5f);
            }
        }
        else if (go == clickAgain.gameObject)
        {
            CameraManger.Instance.ChangeYPos(2);
            clickAgain.gameObject.SetActive(false);
            float speed = LevelManger.Instance.nowLevel.arrayLevel[sLevelNum].playerMoveSpeed;
            mPlayer.ChangeSpeed(PlayerState.Idle, speed);
        }
        else if (go == btnPause.gameObject)
        {
            // A timeScale of 0 stops physics and scaled-time updates before PausePanel appears.
            Time.timeScale = 0;
            UIManage.Instance.GetPanel("PausePanel").Show();
        }
        else if (go == btnFinish.gameObject)
        {
            // Closes the overlay that FinishGame opened, then hands coinCount and the current
            // level to ResultPanel.
            finishPanel.SetActive(false);
            ResultGame();
            this.Hide();

        }
    }

    public void AgainGame()
    {
        clickAgain.gameObject.SetActive(true);
        // The player stops here, and clickAgain restarts it at the sub-stage speed.
        mPlayer.ChangeSpeed(0, 0);
        if (b_UseBox)
        {
            if (mBoxPanel == null)
            {
                mBoxPanel = UIManage.Instance.GetPanel("BoxPanel") as BoxPanel;
            }
            mBoxPanel.Show();
        }

    }


    public override void Show()
    {
        // Restores the camera's remembered height and restarts background scrolling, which Hide
        // switches off again.
        CameraManger.Instance.yPos = CameraManger.Instance.lastYPos;
        LevelManger.Instance.bgMove = true;
        InitLevelLine(false);
        clickStart.gameObject.SetActive(true);
        base.Show();
    }
    public override void Hide()
    {
        LevelManger.Instance.bgMove = false;
        base.Hide();
    }

    public void ResultGame()
    {
        if (mResultPanel == null)
        {
            mResultPanel = UIManage.Instance.GetPanel("ResultPanel") as ResultPanel;
        }
        mResultPanel.ShowCoinNum(coinCount, PlayerData.Instance.pLevel);
    }

    public void ShowPropNum()
    {
        propCount++;
        propText.text = propCount.ToString();

    }

    /// <summary>
    /// Refreshes the prop counters, shows every stage marker again and resets sLevelNum. With isAdd
    /// it also advances MainPanel's chosen level on the current page. lText and nText then get the
    /// level within the chapter and the level after it.
    /// </summary>
    public void InitLevelLine(bool isAdd = false)
    {
        magnetCountText.text = "x" + PlayerData.Instance.MagnetCount;
        giantCountText.text = "x" + PlayerData.Instance.GiantCount;
        for (int i = 0; i < levelLine.Length; i++)
        {
            levelLine[i].SetActive(true);
        }
        sLevelNum = 0;
        MainPanel mainPanel = UIManage.Instance.GetPanel("MainPanel") as MainPanel;
        int n = mainPanel.levelItemArray[PageView.instance.DragLevel].chooseLevel;
        if (isAdd)
        {
            // Going past level 5 moves to the next page: DragLevel is increased, the background
            // and page view follow, and that page is unlocked at level 1. levelItemArray therefore
            // needs an entry at the new DragLevel.
            if (n + 1 > 5)
            {
                PageView.instance.DragLevel += 1;
                CameraManger.Instance.ChangeBgSprite(PageView.instance.DragLevel);
                PageView.instance.DragNextLevel(PageView.instance.DragLevel);

                mainPanel.levelItemArray[PageView.instance.DragLevel].UnLock();
                mainPanel.levelItemArray[PageView.instance.DragLevel].chooseLevel = 1;
                n = mainPanel.levelItemArray[PageView.instance.DragLevel].chooseLevel;
                LevelManger.Instance.ChangeBigBg(PageView.instance.DragLevel);
                mainPanel.levelItemArray[PageView.instance.DragLevel].ChangeLevelText();
            }
            else
            {
                mainPanel.levelItemArray[PageView.instance.DragLevel].chooseLevel++;
                mainPanel.levelItemArray[PageView.instance.DragLevel].ChangeLevelText();
                // ChangeBg receives the new level number, because n keeps the old value until the
                // next line reads it again.
                LevelManger.Instance.ChangeBg(n + 1);
                n = mainPanel.levelItemArray[PageView.instance.DragLevel].chooseLevel;
            }
        }
        // Folds n into the range 1 to 5. For n = 5, lText shows "5" and nText "6"; for n = 7, they
        // show "2" and "3".
        int levelInChapter = n % 5;
        if (levelInChapter == 0)
        {
            levelInChapter = 5;
        }
        lText.text = levelInChapter.ToString();
        nText.text = (levelInChapter + 1).ToString();
    }

    public void refreshText()
    {
        magnetCountText.text = "x" + PlayerData.Instance.MagnetCount;
        giantCountText.text = "x" + PlayerData.Instance.GiantCount;
    }

    public void SuccessSmallLevel()
    {
        SEHAudioManager.Instance.PlayAudio("ui_next", false, true, AudioType.Sound); 
        // The finished sub-stage's marker is hidden before the index moves on, so levelLine needs
        // more than sLevelNum entries. At sub-stage 4 the index stays put and the player restarts
        // at that stage's speed.
        levelLine[sLevelNum].SetActive(false);
        if (sLevelNum < 4)
        {
            sLevelNum++;
        }
        float speed = LevelManger.Instance.nowLevel.arrayLevel[sLevelNum].playerMoveSpeed;
        GameController.GetInstance().PlayerScript.ChangeSpeed(PlayerState.Idle, speed);


    }

    public void AddCoin(int index = 1)
    {
        GameController.GetInstance().PlayerScript.ChangeSpeed(0, 0);
        // The run's coins are multiplied by index; for example, 30 coins with index 2 add 60,
        // which are saved before MainPanel opens.
        PlayerData.Instance.pMoney += coinCount * index;
        PlayerData.Instance.Save();
        this.Hide();
        UIManage.Instance.GetPanel("MainPanel").Show();
    }

    #region 完成游戏

    public void FinishGame()
    {
        // The overlay's finish button later calls ResultGame and hides this panel.
        finishPanel.SetActive(true);
        mPlayer.ChangeSpeed(0, 0);

    }
    #endregion

}
