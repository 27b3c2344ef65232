/*
 * Drives the loading screen with two values: coroutines raise the target m_fFillAmount, and Update
 * moves the displayed m_fCurFillAmount toward it. Show resets both and starts ILoadLevel, which
 * adds 50 after one frame and preloads the player. ILoadRes waits for the display to reach 50,
 * then creates the camera, level and scene managers and adds the last 50. When the display reaches
 * 100, Update opens MainPanel and hides this panel.
 */
using System.Collections;
using System.Collections.Generic;
using Global;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingPanel : UIBase
{ 
    private Image m_imageProgress;          //进度条
    
    private float m_fFillAmount;            //填充值
    private float m_fCurFillAmount;         //当前填充值
 
    public RectTransform m_tankRT;
    public Text loadingText;
    public bool bTest;
    public override void Init()
    {
        base.Init();
    }


    void Start () 
	{
    }

    public override void Show()
    {
        base.Show();
        m_fCurFillAmount = 0;
        m_fFillAmount = 0;

        // ILoadRes can only pass its wait after something raises the target, which here is
        // ILoadLevel's first 50.
        StartCoroutine(ILoadLevel());
        StartCoroutine(ILoadRes());
        StartCoroutine(ILoadPlayer());

        // A missing offline timestamp is set to the current local time as text.
        if (PlayerData.Instance.pOffLineTime == null)
        {
            PlayerData.Instance.pOffLineTime = System.DateTime.Now.ToString();
        }

        List<string> panelList = new List<string>() { "MainPanel" };
        StartCoroutine(UIManage.Instance.ILoadResPanel(panelList));
    }

    IEnumerator ILoadPlayer()
    {
        // Waits until the display reaches 70, then ends without any other effect.
        while (true)
        {
            if (m_fCurFillAmount >= 70)
            {
                yield break;
            }
            yield return 0;
        }
    }
    IEnumerator ILoadRes()
    {
        while (true)
        {
            if (m_fCurFillAmount >= 50)
            {
                ObjectPool.GetInstance().PrestrainObj();
                GameObject.Instantiate(Resources.Load<GameObject>("UI/CameraManger"));
                GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Level/LevelManager"));
                GameObject.Instantiate(Resources.Load<GameObject>("UI/SceneManager"));

                PlayerData.Instance.InitLockList();
                AddFillAmount(50f);
                yield break;

            }
            yield return 0;
        }
    }

    IEnumerator ILoadLevel()
    {
        yield return 0;
        AddFillAmount(50f);
        string strPlayer = PlayerData.Instance.pUse.ToString();
        GameObject player = ObjectPool.GetInstance().PrestrainPool("Prefabs/player/Player" + strPlayer, "Player" + strPlayer);
        GameController.GetInstance().Player = player;
        GameController.GetInstance().PlayerScript = player.GetComponent<Player>();
        SEHAudioManager.Instance.AdvanceResLoad();

    }

    void SetFillAmount(float _value)
    {
        m_fFillAmount = _value;
    }

    public void AddFillAmount(float _value)
    {
        m_fFillAmount += _value;
    }
    public override void Hide()
    {
        base.Hide();
    }

    void Update()
    {
        // With bTest set, the bar freezes, so it never reaches 100 and never opens MainPanel.
        if(bTest)
        {
            return;
        }
        //填充值仅受此变化影响，连续每次增长1，防止突变现象
        if (m_fCurFillAmount < m_fFillAmount)
        {
            // The display moves one step per frame, so reaching 100 takes at least 100 frames
            // however fast the loads finish.
            m_fCurFillAmount ++;
        }

        //赋值
        loadingText.text = m_fCurFillAmount.ToString() + "%";
        if (m_fCurFillAmount >= 100f)
        {
            UIManage.Instance.GetPanel("MainPanel").Show();
            Hide();
        }
    }
}
