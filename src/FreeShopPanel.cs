/*
 * Offers a free reward. The ad button opens the ad panel with id "103" when IsAdvCallBack returns
 * 1 and otherwise calls ADCallBack directly. ADCallBack grants one giant and one magnet prop,
 * shows them in AwardPanel and closes this panel.
 */
using UnityEngine;

public class FreeShopPanel : UIBase
{
    public UIButton btnAd;
    public UIButton btnHide;
    AwardPanel mAwardPanel;
    public override void Init()
    {
        btnAd.OnBindEventClick(OnClick);
        btnHide.OnBindEventClick(OnClick);
        base.Init();
    }

    void OnClick(GameObject go)
    {
        if (btnAd.gameObject == go)
        {
            if (SingletonNoMono<SystemCaller>.Instance.IsAdvCallBack() == 1)
            {
                SingletonNoMono<SystemCaller>.Instance.ShowADPanel("103");
            }
            else
            {
                ADCallBack();
            }
        }
        else if (btnHide.gameObject == go)
        {
            Hide();
        }
    }

    public void ADCallBack()
    {
        if (mAwardPanel == null)
        {
            mAwardPanel = UIManage.Instance.GetPanel("AwardPanel") as AwardPanel;
        }
        // Slot 0 shows the giant icon and slot 1 the magnet. Both counts are 1, so ShowAward
        // reveals both slots.
        mAwardPanel.AwardPath[0] = "Image/FreeShop/Gaint";
        mAwardPanel.AwardPath[1] = "Image/FreeShop/Magnet";
        mAwardPanel.AwardCount[0] = 1;
        mAwardPanel.AwardCount[1] = 1;
        mAwardPanel.ShowAward();

        // The inventory is saved at once, whether or not the award popup is dismissed.
        PlayerData.Instance.MagnetCount++;
        PlayerData.Instance.GiantCount++;
        PlayerData.Instance.Save();
        Hide();
    }
    public override void Show()
    {
        base.Show();
    }
    public override void Hide()
    {
        base.Hide();
    }
    
}
