/*
 * Controls one skin entry in the shop list, indexed by Id into PlayerData and ShopData. Start
 * looks up its buttons and shows the price for Coin items, the ad progress for AD items, or
 * nothing for Sign items; it also registers the in-use item with ShopPanel. Clicking the use
 * button makes this skin the current one and swaps the player object. Clicking the other button
 * buys the skin with coins or counts an ad view toward unlocking it. PlayerData is saved after
 * each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : UIBase
{
    UIButton btn_use;
    UIButton btn_Ad;
    public GameObject usingIma;
    Image useImage;
    Text useAdText;
    ShopPanel mShopPanel;
    public int Id;
    public bool isLock;
    public bool bUse;
    private GamePanel mGamePanel;
    AwardPanel mAwardPanel;
    /// <summary>
    /// Shows the use button once the skin is unlocked and not in use. Returns early if Start has
    /// not run yet, since btn_Ad is only looked up there.
    /// </summary>
    public new void Init()
    {
        if (btn_Ad == null)
        {
            return;
        }
        if (PlayerData.Instance.pLockList[Id] == 1)
        {
            btn_Ad.gameObject.SetActive(false);
            // pUse stores the skin number one above Id, so the use button is hidden only for the
            // skin already in use.
            btn_use.gameObject.SetActive(PlayerData.Instance.pUse != Id + 1);
        }
    }
    void Start()
    {
        mGamePanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");
        mAwardPanel= (AwardPanel)UIManage.Instance.GetPanel("AwardPanel");
        mShopPanel = (ShopPanel)UIManage.Instance.GetPanel("ShopPanel");
        btn_Ad = transform.Find("btnAd").GetComponent<UIButton>();
        btn_use = transform.Find("canuse").GetComponent<UIButton>();
        btn_use.OnBindEventClick(OnClick);
        usingIma = transform.Find("using").gameObject;
        if (PlayerData.Instance.pLockList[Id]==0)
        {
            btn_Ad.OnBindEventClick(OnClick);
            useImage = btn_Ad.transform.Find("image").GetComponent<Image>();
            useAdText = btn_Ad.transform.Find("text").GetComponent<Text>();
            if (ShopData.GetWay[Id] == "Coin")
            {
                useAdText.text = ShopData.GetMoney[Id].ToString();
                useImage.sprite = Resources.Load<SpriteHolder>("Image/Shop/" + ShopData.GetWay[Id]).pSprite;
            }
            else if (ShopData.GetWay[Id] == "AD")
            {
                // For AD items GetMoney holds the required ad count, so the label reads views so
                // far over views needed, for example 2/5.
                useAdText.text = PlayerData.Instance.pLockADList[Id] + "/" + ShopData.GetMoney[Id].ToString();
                useImage.sprite = Resources.Load<SpriteHolder>("Image/Shop/" + ShopData.GetWay[Id]).pSprite;
            }
            else if (ShopData.GetWay[Id] == "Sign")
            {
                useAdText.gameObject.SetActive(false);
                useImage.gameObject.SetActive(false);
                // The image's parent is btn_Ad, so for Sign items the buy button no longer
                // responds and they can't be bought here.
                useImage.transform.parent.GetComponent<UIButton>().enabled = false;
            }
        }
        else
        {
            btn_Ad.gameObject.SetActive(false);
            btn_use.gameObject.SetActive(true);
        }

        if (bUse)
        {
            usingIma.SetActive(true);
            btn_use.gameObject.SetActive(false);
            // Handing these to ShopPanel lets it reach the in-use item's marker and button when a
            // different skin is picked.
            mShopPanel.useIma = usingIma;
            mShopPanel.useButton = btn_use;
        }
        base.Init();
    }
    void OnClick(GameObject go)
    {
        if (go == btn_use.gameObject)
        {
            // ShopPanel handles the previous item before its references are replaced with this
            // item's; the other order would lose the old ones.
            mShopPanel.HideUseIma();
            mShopPanel.useIma = usingIma;
            mShopPanel.useButton = btn_use;

            PlayerData.Instance.pUse = Id + 1;
            usingIma.SetActive(true);
            btn_use.gameObject.SetActive(false);
            ChangePlayer();
            PlayerData.Instance.Save();
        }
        else if (go == btn_Ad.gameObject)
        {
            BuyLogic();
        }

    }
    private void ChangePlayer()
    {
        string id = (Id + 1).ToString();
        // The current player goes back to the pool before the new prefab, whose path ends in Id +
        // 1, is fetched; every holder of the player reference is then pointed at the new object.
        ObjectPool.GetInstance().RecycleObj(GameController.GetInstance().Player);
        GameObject player = ObjectPool.GetInstance().GetObj("Prefabs/player/Player" + id, "Player" + id);
        player.transform.SetParent(LevelManger.Instance.transform);
        GameController.GetInstance().Player = player;
        GameController.GetInstance().PlayerScript = player.GetComponent<Player>();
        CameraManger.Instance.pPlayer = player.transform;
        mGamePanel.mPlayer = GameController.GetInstance().PlayerScript;
    }
     void BuyLogic()
    {
        if (ShopData.GetWay[Id] == "Coin")
        {
            if (PlayerData.Instance.pMoney >= ShopData.GetMoney[Id])
            {
                PlayerData.Instance.pMoney -= ShopData.GetMoney[Id];
                mShopPanel.ChangeCoinText();
                UnLock(Id);
                ShowAwardPanel(Id);
            }
            else
            {
                Debug.Log(UIManage.Instance.GetPanel("TipPanel"));
                TipPanel tipPanel = (TipPanel)UIManage.Instance.GetPanel("TipPanel");
                tipPanel.RemindText("金钱不足");
            }
            // Saves whether or not the purchase succeeded.
            PlayerData.Instance.Save();
        }
        else if (ShopData.GetWay[Id] == "AD")
        {
            // When IsAdvCallBack returns 1, ADCallBack is registered with ShopPanel and the ad for
            // placement 101 is shown; any other value counts the view immediately.
            if (SingletonNoMono<SystemCaller>.Instance.IsAdvCallBack() == 1)
            {
                mShopPanel.SetADDelegate(ADCallBack);
                SingletonNoMono<SystemCaller>.Instance.ShowADPanel("101");
            }
            else
            {
                ADCallBack();
            }
        }
    }

    public void ADCallBack()
    {
       
            PlayerData.Instance.pLockADList[Id]++;
            useAdText.text = PlayerData.Instance.pLockADList[Id]+ "/"+ShopData.GetMoney[Id].ToString();
            // Unlocks when the count reaches the requirement, for example going from 4 to 5 views
            // with 5 required.
            if (PlayerData.Instance.pLockADList[Id]>=ShopData.GetMoney[Id])
            {
                UnLock(Id);
            } 
            PlayerData.Instance.Save();     
    }
    void UnLock(int index)
    {
            // Doesn't save; the callers save after it.
            PlayerData.Instance.pLockList[index] = 1;
            btn_Ad.gameObject.SetActive(false);
            btn_use.gameObject.SetActive(true);
    }
    void ShowAwardPanel(int id)
    {
        // Skin award images are numbered from 1, so Id 0 shows Skin1 with a count of 1.
        id++;
        mAwardPanel.AwardPath[0] = "Image/BoxPanel/Skin" + id.ToString();
        mAwardPanel.AwardCount[0] = 1;
        mAwardPanel.ShowAward();
    }
}
