/*
 * Runs a shop panel: Init gives each of the first shopCount children under Commodity a ShopItem
 * and marks the one in use, Show refreshes the coin label and re-initialises every item, and the
 * ad button either opens ad panel "105" or grants coins directly.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class ShopPanel : UIBase
{
    public UIButton btnBack;
    public UIButton btnAD;
    public Text coinText;//玩家的总金币数
    [HideInInspector]public GameObject useIma;
    [HideInInspector]public UIButton useButton;
    public int shopCount; //检查有多少物品，调用每个物品的初始化
    private List<ShopItem> lShopItem;
    public ADDelegate ad;
    public delegate void ADDelegate();
    public override void Init()
    {
        btnBack.OnBindEventClick(OnClick);
        btnAD.OnBindEventClick(OnClick);

        lShopItem = new List<ShopItem>();
        Transform tContent = transform.Find("sPanel/Scroll View/Viewport/Content/Commodity");
        // i starts at 1, so the child index and Id are i - 1 while pUse is matched against i; a
        // pUse of 2 marks the item with Id 1.
        for (int i = 1; i <= shopCount; i++)
        {
            ShopItem sItem = tContent.GetChild(i - 1).gameObject.AddComponent<ShopItem>();
            sItem.Id = i - 1;
            lShopItem.Add(sItem);
            //1、装备正在使用中的武器或载具
            if (PlayerData.Instance.pUse == i)
            {
                sItem.bUse = true;
            }
        }
        base.Init();
    }
    public void HideUseIma()
    {
        // Does nothing until useIma has been assigned.
        if (useIma != null)
        {
            useIma.SetActive(false);
            useButton.gameObject.SetActive(true);
        }
    }
    //按键点击
    void OnClick(GameObject go)
    {
        if (btnBack.gameObject == go)
        {
            Hide();
        }
        else if (btnAD.gameObject == go)
        {
            // Only a result of 1 opens the ad panel; any other value grants the reward at once.
            if (SystemCaller.Instance.IsAdvCallBack()==1)
            {
                SystemCaller.Instance.ShowADPanel("105");
            }
            else
            {
                ADCallBack2();
            }
            
        }
    }
    public  void SetADDelegate(ADDelegate add)
    {
        ad = add;
    }
    public void ADCallBack()
    {
        // Throws if SetADDelegate was never called, since ad stays null.
        ad();
    }
    public void ADCallBack2()
    {
        // Adds 500 coins and updates the label immediately.
        PlayerData.Instance.pMoney += 500;
        coinText.text = PlayerData.Instance.pMoney.ToString();
    }
    //商店中点击购买时，解决再提交后直接显示而不需要重新进一次商店面板
    public void ChangeCoinText()
    {
        coinText.text = PlayerData.Instance.pMoney.ToString();
    }
    public override void Show()
    {
        coinText.text = PlayerData.Instance.pMoney.ToString();//显示金币数
        //显示物品
        for (int i = 0; i < lShopItem.Count; i++)
        {
            lShopItem[i].Init();
        }
        base.Show();
    }
}
