/*
 * Pause overlay. Continue and the main-menu button both set Time.timeScale back to 1 before
 * hiding. The main-menu button also calls GamePanel.AddCoin(1), caching the panel on first use.
 * The music button toggles and saves the same pMusic and pSound settings the main menu uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : UIBase
{
    public UIButton btnMusic;
    public UIButton btnCon;
    public UIButton btnMain;
    private GamePanel mGamepanel;
    public override void Init()
    {
        btnMusic.OnBindEventClick(OnClick);
        btnCon.OnBindEventClick(OnClick);
        btnMain.OnBindEventClick(OnClick);
        base.Init();
    }

    public override void Show()
    {
        // Button images are refreshed on each Show because the shared setting can be changed from
        // the main menu.
        SetBtnMusicImg();
        base.Show();
    }


    private void OnClick(GameObject go)
    {
        if (btnMusic.gameObject == go)
        {
            ButtonMusic();
        }
        //继续游戏
        else if (btnCon.gameObject == go)
        {
            Time.timeScale = 1;
            Hide();
        }
        else if (btnMain.gameObject == go)
        {
            // Looked up once, then reused.
            if (mGamepanel==null)
            {
                mGamepanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");
            }
            mGamepanel.AddCoin(1);
            Time.timeScale = 1;
            Hide();
        }
    }

    public void ButtonMusic()
    {
        // On this panel, child 0 is shown while music is on and child 1 while it is off.
        if (PlayerData.Instance.pMusic)
        {
            PlayerData.Instance.pMusic = false;
            PlayerData.Instance.pSound = 0;
            this.btnMusic.transform.GetChild(1).gameObject.SetActive(true);
            this.btnMusic.transform.GetChild(0).gameObject.SetActive(false);
            SEHAudioManager.Instance.StopBackground();
        }
        else
        {
            PlayerData.Instance.pMusic = true;
            PlayerData.Instance.pSound = 1;
            this.btnMusic.transform.GetChild(1).gameObject.SetActive(false);
            this.btnMusic.transform.GetChild(0).gameObject.SetActive(true);
            SEHAudioManager.Instance.PlayAudio("bg_music", true, true, AudioType.BgMusic);
        }
        PlayerData.Instance.Save();
    }

    void SetBtnMusicImg()
    {
        if (PlayerData.Instance.pMusic)
        {
            this.btnMusic.transform.GetChild(0).gameObject.SetActive(true);
            this.btnMusic.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            this.btnMusic.transform.GetChild(0).gameObject.SetActive(false);
            this.btnMusic.transform.GetChild(1).gameObject.SetActive(true);
        }
    }
}
