/*
 * End-of-level reward screen. ShowCoinNum fills the coin and level labels and shows the panel, and
 * Show caches GamePanel for both reward paths. Collect calls AddCoin(1). Double goes through
 * ADCallBack to AddCoin(2) at once when IsAdvCallBack is not 1; otherwise it only opens ad panel
 * "104".
 */
using UnityEngine;
using UnityEngine.UI;
public class ResultPanel : UIBase
{
    public UIButton btnGet;
    public UIButton btnDouble;
    public Text t_Coin;
    public Text t_Level;
    private GamePanel mGamePanel;
    public override void Init()
    {
        btnGet.OnBindEventClick(OnClick);
        btnDouble.OnBindEventClick(OnClick);

        if (SingletonNoMono<SystemCaller>.Instance.HideAD() == 1)
        {
            btnDouble.gameObject.SetActive(false);
        }
        
        base.Init();
    }

    public override void Show()
    {
        if (mGamePanel==null)
        {
            mGamePanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");
        }
        base.Show();
    }

    public void ShowCoinNum(int number,int level)
    {
        UnityEngine.Debug.Log("Show Coin Num");
        this.t_Coin.text = number.ToString();
        // Wraps the number in the label text; level 5 becomes 第5关.
        this.t_Level.text = "第"+level.ToString()+"关";
        this.Show();
    }

    public void ADCallBack()
    {
        // Uses the GamePanel cached by Show, so Show must have run first.
        mGamePanel.AddCoin(2);
        Hide();
    }

    private void OnClick(GameObject go)
    {
        if (btnGet.gameObject == go)
        {
            mGamePanel.AddCoin(1);
            Hide();
        }
        else if (btnDouble.gameObject == go)
        {
            if (SingletonNoMono<SystemCaller>.Instance.IsAdvCallBack()==1)
            {
                SingletonNoMono<SystemCaller>.Instance.ShowADPanel("104");
            }
            else
            {
                ADCallBack();
            }
        }
    }
}
