/*
 * Main menu screen. Init wires every button to one OnClick dispatcher. Show returns pooled level
 * objects from the last run, syncs the music button and may open daily sign-in once. Start Game
 * checks that the centred chapter (PageView.DragLevel) has its first level unlocked. InitLevel
 * then turns that chapter and its card's chooseLevel into a level number, saves it, loads the
 * matching level prefab from the object pool and resets the player before the menu hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : UIBase {
    public UIButton btnMusic;
    public UIButton btnSetting;
    public UIButton btnHideSetting;
    public UIButton btnShop;
    public UIButton btnSign;
    public UIButton btnProp;

    public UIButton btnStartGame;
    private GameObject goChapterLock;
    private Image imgStartGame;

    private int curChapterNum;
    public LevelItem[] levelItemArray;

    public GameObject settingPanel;
    public LevelPanel levelPanel;
    private GamePanel mGamePanel;
    private TipPanel mTipPanel;
    public UIButton nuLock;
    public override void Init()
    {
        base.Init();
        btnMusic.OnBindEventClick(OnClick);
        btnSetting.OnBindEventClick(OnClick);
        btnHideSetting.OnBindEventClick(OnClick);
        btnShop.OnBindEventClick(OnClick);
        btnSign.OnBindEventClick(OnClick);
        btnProp.OnBindEventClick(OnClick);
        btnStartGame.OnBindEventClick(OnClick);
        nuLock.OnBindEventClick(OnClick);

        imgStartGame = btnStartGame.transform.GetComponent<Image>();
  
        curChapterNum = 1;
        levelPanel.gameObject.SetActive(false);

        // The free-item button is hidden when HideAD returns 1.
        if (SingletonNoMono<SystemCaller>.Instance.HideAD() == 1)
        {
            btnProp.gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        // Everything pooled is recycled first. Only when a level is current are the pieces in
        // lListLevel recycled too and the list cleared, so nothing from the last run stays in the
        // scene under the menu.
        ObjectPool.GetInstance().RecycleAllObj();
        if (LevelManger.Instance.nowLevel != null)
        {
            for (int i = 0; i < LevelManger.Instance.lListLevel.Count; i++)
            {
                ObjectPool.GetInstance().RecycleObj(LevelManger.Instance.lListLevel[i]);
            }
            LevelManger.Instance.lListLevel.Clear();
        }
        
        SetBtnMusicImg();
        base.Show();

        // Sign-in opens by itself only while it is still running (no double sign, day 7 or
        // earlier) and pSignOne is unset. Setting pSignOne limits this to one automatic opening.
        // Child 0 of the sign button is its badge, hidden once sign-in is over.
        if (!PlayerData.Instance.pDoubleSign && PlayerData.Instance.pSignDay <= 7)
        {
            if (!PlayerData.Instance.pSignOne)
            {
                PlayerData.Instance.pSignOne = true;
                UIManage.Instance.GetPanel("SignPanel").Show();
                btnSign.transform.GetChild(0).gameObject.SetActive(true);
            }
        } else {

            btnSign.transform.GetChild(0).gameObject.SetActive(false);
        }

    }
    //初始化关卡
    private void InitLevel()
    {
        int levelNum = levelItemArray[PageView.instance.DragLevel].chooseLevel;
        
        // chooseLevel is 1-based, so chapter index 1 with level 3 gives pLevel 8 and the prefab
        // path Prefabs/Level/Level8.
        PlayerData.Instance.pLevel = PageView.instance.DragLevel * 5 + levelNum;

        // Show tests nowLevel to decide whether level pieces need recycling.
        LevelManger.Instance.nowLevel = null;

        PlayerData.Instance.Save();
        // On the first start, GamePanel is fetched, shown, and the player activated. Later starts
        // reuse the cached panel and call InitInfo on it instead.
        if (mGamePanel==null)
        {
            mGamePanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");
            mGamePanel.Show();
            string levelName = "Level" + PlayerData.Instance.pLevel;

            GameObject objLevel = ObjectPool.GetInstance().GetObj("Prefabs/Level/" + levelName, levelName, Vector3.zero);
            LevelManger.Instance.SetParent(objLevel.transform);

            GameController.GetInstance().Player.transform.position = Vector3.zero;
            GameController.GetInstance().Player.SetActive(true);

        }else{
            mGamePanel.Show();
            mGamePanel.InitInfo();

            string levelName = "Level" + PlayerData.Instance.pLevel;

            GameObject objLevel = ObjectPool.GetInstance().GetObj("Prefabs/Level/" + levelName, levelName, Vector3.zero);
            LevelManger.Instance.SetParent(objLevel.transform);

            GameController.GetInstance().Player.transform.position = Vector3.zero;
        }
        // Background, player and level state are set up for the chapter after the prefab is
        // loaded, whichever branch ran.
        CameraManger.Instance.ChangeBgSprite(PageView.instance.DragLevel);
        GameController.GetInstance().PlayerScript.Init();
        //关卡状态初始化
        LevelManger.Instance.InitLevel(PageView.instance.DragLevel);

    }

    private void OnClick(GameObject go)
    {
        print("OnClick-" + go.name);

        if (btnSetting.gameObject == go)
        {
            settingPanel.SetActive(true);
        }
        else if (btnHideSetting.gameObject == go)
        {
            settingPanel.SetActive(false);
        }
        else if (btnMusic.gameObject == go)
        {
            ButtonMusic();
        }
        else if (btnStartGame.gameObject == go)
        {
            StartGame(0);
        }
        else if (btnShop.gameObject == go)
        {
            UIManage.Instance.GetPanel("ShopPanel").Show();
        }
        else if (btnProp.gameObject == go)
        {
           UIManage.Instance.GetPanel("FreeShopPanel").Show();
        }
        //签到
        else if (btnSign.gameObject == go)
        {
            UIManage.Instance.GetPanel("SignPanel").Show();         
        }
        else if (nuLock.gameObject == go)
        {
            // Marks the first 25 lock slots (five chapters of five) unlocked and saves.
            for (int i = 0; i < 25; i++)
            {
                PlayerData.Instance.pLevelLock[i] = 1;
                PlayerData.Instance.Save();
            }
        }        
    }

    //关卡选择界面
    private void ShowLevelPanel()
    {
        levelPanel.gameObject.SetActive(true);
    }

    public void StartGame(int lID = 0)
    {
        // -1 means no chapter is centred, so nothing starts.
        if (PageView.instance.DragLevel == -1)
        {
            return;
        }

        //判断是否解锁
        if (PlayerData.Instance.pLevelLock[PageView.instance.DragLevel * 5] == 0)
        {
            if (mTipPanel == null)
            {
                mTipPanel = (TipPanel)UIManage.Instance.GetPanel("TipPanel");
            }
            mTipPanel.RemindText("关卡未解锁");
            return;
        }
        // InitLevel runs before Hide, so the game panel is already shown when the menu closes.
        InitLevel();
        Hide();
    }
    public void ButtonMusic()
    {
        // Child 0 of the music button is shown while music is off and child 1 while it is on.
        // pSound mirrors pMusic as 0 or 1.
        if (PlayerData.Instance.pMusic)
        {
            PlayerData.Instance.pMusic = false;
            PlayerData.Instance.pSound = 0;
            this.btnMusic.transform.GetChild(0).gameObject.SetActive(true);
            this.btnMusic.transform.GetChild(1).gameObject.SetActive(false);
            SEHAudioManager.Instance.StopBackground();
        }
        else
        {
            PlayerData.Instance.pMusic = true;
            PlayerData.Instance.pSound = 1;
            this.btnMusic.transform.GetChild(0).gameObject.SetActive(false);
            this.btnMusic.transform.GetChild(1).gameObject.SetActive(true);
            SEHAudioManager.Instance.PlayAudio("bg_music", true, true, AudioType.BgMusic);
        }

        PlayerData.Instance.Save();
    }

    /// <summary>
    /// Called on every Show: it matches the images to the saved setting and restarts background
    /// music when music is on.
    /// </summary>
    void SetBtnMusicImg()
    {
        if (PlayerData.Instance.pMusic)
        {
            this.btnMusic.transform.GetChild(1).gameObject.SetActive(true);
            this.btnMusic.transform.GetChild(0).gameObject.SetActive(false);
            SEHAudioManager.Instance.PlayAudio("bg_music", true, true, AudioType.BgMusic);
        }
        else
        {
            this.btnMusic.transform.GetChild(0).gameObject.SetActive(true);
            this.btnMusic.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
}
