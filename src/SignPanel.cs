/*
 * Runs the seven-day sign-in panel: Init clones six day items from a template and adds the fixed
 * seventh item. Show then highlights the current day and picks which claim button is visible. The
 * first claim of a day grants SignNum coins and sets pSign. A second, doubled claim, through an ad
 * or granted directly, gives the SignDoubleType reward and sets pDoubleSign. SignItem builds each
 * day's title, reward icon and claimed markers from PlayerData when its Id is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到UI
/// </summary>
public class SignPanel : UIBase
{
    public UIButton btnGet;

    public UIButton btnDoubleGet;

    public UIButton btnClose;

    public Transform tranSignItemPar;

    public GameObject goSignItem;

    List<SignItem> listSignItem;

    public GameObject goSignItem7;
    //当前选中第几天
    public Transform tranSelect;
    //当前选中第7天
    public Transform tranSelect7;

    public override void Init()
    {
        base.Init();
        btnGet.OnBindEventClick(OnClick);
        btnClose.OnBindEventClick(OnClick);
        btnDoubleGet.OnBindEventClick(OnClick);
        // The template stays hidden; only its clones are shown.
        goSignItem.SetActive(false);
        CreateSignItem();
    }
    void CreateSignItem()
    {
        listSignItem = new List<SignItem>();

        for (int i = 0; i < 6; i++)
        {
            // Clones are activated before SignItem is added, so its Awake runs at once and finds
            // its child references before SetId uses them.
            GameObject go = GameObject.Instantiate(goSignItem);
            go.SetActive(true);
            go.transform.parent = tranSignItemPar;

            go.transform.localPosition = Vector3.zero;
            go.transform.rotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            //添加工具脚本
            SignItem si = go.AddComponent<SignItem>();
            si.SetId(i + 1);
            listSignItem.Add(si);
        }
        SignItem si7 = goSignItem7.AddComponent<SignItem>();
        si7.SetId(7);
        // The list index is the day minus one: days 1 to 6 sit at 0 to 5 and day 7 at 6.
        listSignItem.Add(si7);
    }

    public override void Show()
    {
        // Both steps read PlayerData, so the panel reflects the latest sign state each time it
        // opens.
        SetSelect();
        ButtonShow();
        base.Show();
    }
    void ButtonShow()
    {
        // Three states: with nothing claimed, Get shows; after the first claim, DoubleGet shows;
        // with both claimed, both buttons and the day highlight are hidden.
        if (!PlayerData.Instance.pSign)//原来没签到
        {
            btnGet.gameObject.SetActive(true);
            btnDoubleGet.gameObject.SetActive(false);
        }
        else if (!PlayerData.Instance.pDoubleSign)//原来签过了，没有双倍
        {
            btnGet.gameObject.SetActive(false);
            btnDoubleGet.gameObject.SetActive(true);
        }
        else
        {
            btnGet.gameObject.SetActive(false);
            btnDoubleGet.gameObject.SetActive(false);
            tranSelect.gameObject.SetActive(false);
        }
    }

    void SetSelect()
    {
        if (PlayerData.Instance.pSignDay < 7)
        {
            tranSelect.gameObject.SetActive(true);
            tranSelect7.gameObject.SetActive(false);

            // Requires pSignDay of at least 1; for example, day 3 parents the highlight under
            // listSignItem[2] and centres it there.
            tranSelect.SetParent(listSignItem[PlayerData.Instance.pSignDay - 1].transform);
            tranSelect.localPosition = Vector3.zero;
        }
        else
        {
            tranSelect.gameObject.SetActive(false);
            tranSelect7.gameObject.SetActive(true);
        }
    }

    void OnClick(GameObject go)
    {
        Debug.Log("OnClick-" + go.name);

        if (btnGet.gameObject == go)
        {
            AddAward();
        }
        else if (btnClose.gameObject == go)
        {
            Hide();
        }
        else if (go == btnDoubleGet.gameObject)
        {

            // When IsAdvCallBack returns 1, the ad for placement 100 is shown and the reward waits
            // for ADCallBack; otherwise the doubled reward is granted immediately.
            if (SingletonNoMono<SystemCaller>.Instance.IsAdvCallBack() == 1)
            {
                SingletonNoMono<SystemCaller>.Instance.ShowADPanel("100");
            }
            else
            {
                ADCallBack();
            }
        }
    }
    public void ADCallBack()
    {
        AddAward();

    }

    /// <summary>
    /// 领取签到奖励
    /// </summary>
    public void AddAward()
    {
        // Saves once, after GetMoney has changed money, unlock slots and sign flags.
        GetMoney();
        PlayerData.Instance.Save();
    }
    public void GetMoney()
    {
        AwardPanel mAwardPanel = (AwardPanel)UIManage.Instance.GetPanel("AwardPanel");

        int signDay = PlayerData.Instance.pSignDay - 1;
        // pSign being set means the normal reward was already taken, so this claim pays the double
        // reward.
        if (PlayerData.Instance.pSign)//签到过
        {
            switch (SignData.SignDoubleType[signDay])
            {
                case "Coin":
                    mAwardPanel.AwardPath[0] = "Image/SignPanel/Coin";
                    mAwardPanel.AwardCount[0] = SignData.SignDoubleNum[signDay];
                    // Coin double rewards add SignDoubleNum to pMoney; skin rewards only unlock
                    // their slot.
                    PlayerData.Instance.pMoney += SignData.SignDoubleNum[signDay];
                    mAwardPanel.ShowAward();
                    break;
                case "Skin2":
                    mAwardPanel.AwardPath[0] = "Image/SignPanel/Skin2";
                    mAwardPanel.AwardCount[0] = SignData.SignDoubleNum[signDay];
                    // Skin rewards unlock fixed pLockList slots: Skin2 is index 1 and Skin5 is
                    // index 4.
                    PlayerData.Instance.pLockList[1] = 1;
                    mAwardPanel.ShowAward();
                    break;
                case "Skin5":
                    mAwardPanel.AwardPath[0] = "Image/SignPanel/Skin5";
                    mAwardPanel.AwardCount[0] = SignData.SignDoubleNum[signDay];
                    PlayerData.Instance.pLockList[4] = 1;
                    mAwardPanel.ShowAward();
                    break;
            }

            // After the double claim both buttons hide, and the day item switches from its double
            // marker to its claimed marker.
            PlayerData.Instance.pDoubleSign = true;
            btnGet.gameObject.SetActive(false);
            btnDoubleGet.gameObject.SetActive(false);
            listSignItem[signDay].goDoubleGet.SetActive(false);
            listSignItem[signDay].goHasGet.SetActive(true);

            MainPanel main = (MainPanel)UIManage.Instance.GetPanel("MainPanel");
            // Hides the first child of the main panel's sign button once the day is fully claimed.
            main.btnSign.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            mAwardPanel.AwardPath[0] = "Image/SignPanel/Coin";
            mAwardPanel.AwardCount[0] = SignData.SignNum[signDay];
            // For example, pSignDay 3 reads index 2 and adds SignNum[2] coins.
            PlayerData.Instance.pMoney += SignData.SignNum[signDay];
            mAwardPanel.ShowAward();

            PlayerData.Instance.pSign = true;
            btnGet.gameObject.SetActive(false);
            btnDoubleGet.gameObject.SetActive(true);
            listSignItem[signDay].goDoubleGet.SetActive(true);
        }
        PlayerData.Instance.pSign = true;
        // Until the double reward is taken, the day item previews it with its icon and amount.
        if (!PlayerData.Instance.pDoubleSign)
        {
            listSignItem[signDay].imgProp.sprite = Resources.Load<SpriteHolder>("Image/SignPanel/"+ SignData.SignDoubleType[signDay]).pSprite;
            listSignItem[signDay].txtDes.text = SignData.SignDoubleNum[signDay].ToString();
        }

    }

    public override void Hide()
    {
        base.Hide();
    }

    public class SignItem : MonoBehaviour
    {
        /// <summary>
        /// 数据Id  
        /// </summary>
        private int Id;

        private Text txtTitle;
        public Text txtDes;
        public Image imgProp;
        public GameObject goHasGet;
        public GameObject goDoubleGet;
        private void Awake()
        {
            txtTitle = transform.Find("txtTitle").GetComponent<Text>();
            txtDes = transform.Find("txtDes").GetComponent<Text>();
            imgProp = transform.Find("imgProp").GetComponent<Image>();
            goHasGet = transform.Find("imgHasGet").gameObject;
            goDoubleGet = transform.Find("imgDoubleGet").gameObject;
            goHasGet.SetActive(false);
            goDoubleGet.SetActive(false);
        }

        public void SetId(int _Id)
        {
            Id = _Id;
            // The title is formatted with the 1-based day number.
            txtTitle.text = string.Format("第{0}天", Id);
            // After today's first claim the item shows the doubled reward; otherwise it shows the
            // normal one.
            if (PlayerData.Instance.pSignDay == Id && PlayerData.Instance.pSign)
            {
                txtDes.text = SignData.SignDoubleNum[Id - 1].ToString();
                imgProp.sprite = Resources.Load<SpriteHolder>("Image/SignPanel/" +
                         SignData.SignDoubleType[Id - 1]).pSprite;
            }
            else
            {
              
                txtDes.text = SignData.SignNum[Id - 1].ToString();
                imgProp.sprite = 
                Resources.Load<SpriteHolder>("Image/SignPanel/" + SignData.SignType[Id - 1]).pSprite;
            }

            // Earlier days count as claimed: with pSignDay 4, items 1 to 3 show the claimed
            // marker.
            if (PlayerData.Instance.pSignDay > Id)
            {
                //该领取的已经显示领取过
                goHasGet.SetActive(true);
            }

            if (PlayerData.Instance.pSignDay == Id)
            {
                if (PlayerData.Instance.pSign && !PlayerData.Instance.pDoubleSign)
                {
                    //已经签到过了，但未使用双倍领取
                    goDoubleGet.SetActive(true);
                }
                else if (PlayerData.Instance.pSign && PlayerData.Instance.pDoubleSign)
                {
                    //已经双倍领取
                    goHasGet.SetActive(true);
                }
            }
        }
    }
}
