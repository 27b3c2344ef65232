/*
 * A shop panel that builds its per-item references from the children of sPanel/Lock at Init and
 * handles all clicks itself. Child i of that node is item i in ShopData and PlayerData, so
 * shopCount must not exceed either list. Coin items are bought directly from pMoney, and AD items
 * unlock once their click counter reaches the required count. Show refreshes the coin label before
 * the base panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel2 : UIBase
{
    public UIButton btnBack;
    public UIButton btnAD;
    public Text coinText;
    public int shopCount;

    [HideInInspector]
    public Text[] useText;
    [HideInInspector]
    public Image[] useImage;
    [HideInInspector]
    public UIButton[] useButton;
    [HideInInspector]
    public UIButton[] adButton;
    [HideInInspector]
    public UIButton[] canUseButton;

    public override void Init()
    {
        // Five parallel arrays with one slot per item; useText and useImage are filled only for
        // locked items and stay null for unlocked ones.
        useText = new Text[shopCount];
        useImage = new Image[shopCount];
        useButton = new UIButton[shopCount];
        adButton = new UIButton[shopCount];
        canUseButton = new UIButton[shopCount];
        Transform pLock = transform.Find("sPanel/Lock");
        for (int i = 0; i < shopCount; i++)
        {
            // The child itself is the use button and its btnAd child is the buy button; both route
            // to the same OnClick.
            useButton[i] = pLock.GetChild(i).GetComponent<UIButton>();
            useButton[i].OnBindEventClick(OnClick);
            adButton[i] = pLock.GetChild(i).Find("btnAd").GetComponent<UIButton>();
            adButton[i].OnBindEventClick(OnClick);
            if (PlayerData.Instance.pLockList[i] == 0)
            {
                useText[i] = pLock.GetChild(i).Find("text").GetComponent<Text>();
                useImage[i] = pLock.GetChild(i).Find("image").GetComponent<Image>();
                if (ShopData.GetWay[i] == "Coin")
                {
                    useImage[i].sprite = Resources.Load<SpriteHolder>("Image/Shop/Coin").pSprite;
                    useText[i].text = ShopData.GetMoney[i].ToString();
                }
                else if (ShopData.GetWay[i] == "AD")
                {
                    useImage[i].sprite = Resources.Load<SpriteHolder>("Image/Shop/Ad").pSprite;
                    useText[i].text = PlayerData.Instance.pLockADList[i] + "/" + ShopData.GetMoney[i].ToString();
                }
            }
            else
            {
                useButton[i].gameObject.SetActive(true);
                adButton[i].gameObject.SetActive(false);
            }
        }
        btnBack.OnBindEventClick(OnClick);
        btnAD.OnBindEventClick(OnClick);
        base.Init();
    }
    void OnClick(GameObject go)
    {
        if (btnBack.gameObject == go)
        {
            Hide();
        }
        else if (btnAD.gameObject == go)
        {
                 // Adds 250 coins and refreshes the label without saving here.
                 PlayerData.Instance.pMoney += 250;
                coinText.text = PlayerData.Instance.pMoney.ToString();
        }
        else
        {
            // Scans for the locked item whose buy button was clicked; unlocked items and
            // use-button clicks match no branch and change nothing.
            for (int i = 0; i < adButton.Length; i++)
            {
                if (PlayerData.Instance.pLockList[i] == 0)
                {
                    if (adButton[i].gameObject == go&& ShopData.GetWay[i] == "Coin")
                    {
                       
                        Debug.Log(" 金币买");
                        if (PlayerData.Instance.pMoney >= ShopData.GetMoney[i])
                        {
                            PlayerData.Instance.pMoney -= ShopData.GetMoney[i];
                            coinText.text = PlayerData.Instance.pMoney.ToString();
                            PlayerData.Instance.pLockList[i] = 1;
                            useButton[i].gameObject.SetActive(true);
                            adButton[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            Debug.Log("不够钱");
                        }
                        // Saves after both a successful purchase and a shortage.
                        PlayerData.Instance.Save();
                    }
                    else if (adButton[i].gameObject == go  && ShopData.GetWay[i] == "AD")
                    {
                        // Each click counts as one ad view; with 5 required, the fifth click
                        // unlocks the item and swaps its buttons.
                        PlayerData.Instance.pLockADList[i]++;
                        useText[i].text = PlayerData.Instance.pLockADList[i] + "/" + ShopData.GetMoney[i].ToString();
                        if (PlayerData.Instance.pLockADList[i] >= ShopData.GetMoney[i])
                        {
                            Debug.Log("完成");
                            PlayerData.Instance.pLockList[i] = 1;
                            useButton[i].gameObject.SetActive(true);
                            adButton[i].gameObject.SetActive(false);
                        }
                        Debug.Log("看广告");
                        PlayerData.Instance.Save();
                    }
                }
            }
        }
    }
    public override void Show()
    {
        coinText.text = PlayerData.Instance.pMoney.ToString();
        base.Show();
    }
}
