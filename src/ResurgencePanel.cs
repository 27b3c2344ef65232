/*
 * Revive offer with a three-second countdown. Show restarts the timer and Update counts it down
 * each frame. When the timer runs out, or the player declines, GamePanel.ResultGame is called and
 * the panel hides. Reviving either opens ad panel "102" or, when IsAdvCallBack is not 1, calls
 * ADCallBack at once, which calls mPassLogic.UseSuccess.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResurgencePanel : UIBase
{
    public UIButton btnResurgence;
    public UIButton btnCancel;
    public UIButton btnTResurgence;
    public UIButton btnTCancel;
    public Text t_number;
    public Image t_image;

    public GameObject twiceRes;
    private ResultPanel mResultPanel;
    [HideInInspector]
    public PassLogic mPassLogic;
    private GamePanel mGamepanel;
    private int rCount;
    private float wTime = 3f;
    private float targetTime = 3f;
    public override void Init()
    {
        btnResurgence.OnBindEventClick(OnClick);
        btnCancel.OnBindEventClick(OnClick);

        btnTResurgence.OnBindEventClick(OnClick);
        btnTCancel.OnBindEventClick(OnClick);
        base.Init();
    }



    private void OnClick(GameObject go)
    {
        if (btnResurgence.gameObject == go|| btnTResurgence.gameObject == go)
        {
            if (SingletonNoMono<SystemCaller>.Instance.IsAdvCallBack() == 1)
            {
                SingletonNoMono<SystemCaller>.Instance.ShowADPanel("102");
            }
            else
            {
                ADCallBack();
            }
        }
        else if (btnCancel.gameObject == go)
        {
            // When ShowPanel passed 2, the first cancel opens the twiceRes confirmation instead of
            // ending the run. Its own buttons then revive or end it.
            if (rCount==2)
            {
                twiceRes.SetActive(true);
            }
            else
            {
                if (mGamepanel == null)
                {
                    mGamepanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");
                }
                mGamepanel.ResultGame();
                rCount = 0;
                Hide();
            }
            
        }else if (btnTCancel.gameObject== go)
        {
            if (mGamepanel == null)
            {
                mGamepanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");
            }
            mGamepanel.ResultGame();
            rCount = 0;
            twiceRes.SetActive(false);
            Hide();
        }
    }

    public override void Show()
    {
        wTime = 3f;
        t_number.text = "3";
        t_image.fillAmount = 1;
        base.Show();
    }
    public void ADCallBack()
    {
        mPassLogic.UseSuccess();
        Hide();
    }

    public void ShowPanel(int rcount)
    {
        rCount = rcount;
        Show();
    }

    public void Update()
    {
        if (wTime > 0)
        {
            wTime -= Time.deltaTime;
            // f0 rounds to whole seconds, so 2.6 shows 3 and 2.4 shows 2. The fill falls from 1 to
            // 0 over targetTime.
            t_number.text = wTime.ToString("f0"); 
            t_image.fillAmount = wTime / targetTime;          
        }
        else
        {
            // The countdown keeps running while twiceRes is open, so timing out also closes that
            // confirmation.
            if (mGamepanel == null)
            {
                mGamepanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");
            }
            mGamepanel.ResultGame();           
            twiceRes.SetActive(false);
            Hide();
        }
    }
}
