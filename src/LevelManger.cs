/*
 * Scene singleton that tracks the big level being played plus a standby one, and switches visual
 * themes. Each ThemeArray entry is a theme root: its first child holds the backdrops, and its
 * second holds a model containing a Water object. InitLevel and ChangeBigBg pick a theme, tint its
 * water and set the fog color, and ChangeBg shows one backdrop. BgMove and ChangebgModel keep the
 * two children's local positions in step. InitLevel must run first, because the other theme
 * methods use the bg and bgModel it assigns.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LevelManger : MonoBehaviour {
    private static LevelManger _Instance = null;
    public static LevelManger Instance { get { return _Instance; } }



    public LevelGroundCreat nowLevel;//现在正在玩的大关卡
    public LevelGroundCreat NextLevel;//备用大关卡
    
    public GameObject[] ThemeArray;

    private Transform bg;
    private Transform bgModel;

    public Vector3 suidaoPos;

    public List<GameObject> lListLevel;

    private Vector3 offset;

    private GameObject theme;

    private Transform mPlayer;

    private int levelIndex = -1;

    public int mLevel = 1;

    private MainPanel mMainPanel;

    public bool bgMove;

    public Transform mTheme;

    private void Awake()
    {
        _Instance = this;
        lListLevel = new List<GameObject>();
    }

    public void LevelAgain()
    {
        // Toggling active re-runs LevelGroundCreat.OnEnable, which rebuilds the small levels. It
        // also re-enables the finish triggers beneath them, so their PassLogic counters reset.
        // Because nowLevel is already set, OnEnable also stores this same level in NextLevel.
        nowLevel.gameObject.SetActive(false);
        nowLevel.gameObject.SetActive(true);
    }

    public void ChangeNextLevel()
    {
        // Promotes the standby level; afterwards NextLevel still points to the same object.
        nowLevel = NextLevel;
    }

    //创建地图和主题数据
    public void InitLevel(int index)
    {
        levelIndex = index;

        for (int i = 0; i < this.ThemeArray.Length; i++)
        {
            if (i == index)
            {
                ThemeArray[i].SetActive(true);
            }
            else
            {
                ThemeArray[i].SetActive(false);
            }
        }
        bg = ThemeArray[index].transform.GetChild(0);
        bgModel = ThemeArray[index].transform.GetChild(1);
        bg.transform.localPosition = Vector3.zero;

        bgModel.transform.localPosition = Vector3.zero;
        mPlayer = GameController.GetInstance().Player.transform;
        // Records the backdrop's gap to the player at setup, which requires GameController's
        // Player to be assigned.
        offset = bg.transform.position - mPlayer.position;

        if (mMainPanel == null)
        {
            // Looked up once and then cached.
            mMainPanel = (MainPanel)UIManage.Instance.GetPanel("MainPanel");
        }

        // ChangeBg is 1-based, so this shows backdrop child chooseLevel - 1.
        ChangeBg(mMainPanel.levelItemArray[PageView.instance.DragLevel].chooseLevel);

        LPWAsset.LowPolyWaterScript Water = bgModel.transform.Find("Water").GetComponent<LPWAsset.LowPolyWaterScript>();
        // Indices outside 0 to 4 leave the water and fog colors as they were.
        if (index == 0)
        {
            Water.material.SetColor("_Color", new Color(32/ 255f, 117 / 255f, 203 / 255f, 1));
             RenderSettings.fogColor = new Color(169 / 255f, 229 / 255f, 1, 1);
        }else
        if (index == 1)
        {
            Water.material.SetColor("_Color", new Color(44 / 255f, 140 / 255f, 208 / 255f, 1));
            RenderSettings.fogColor = new Color(169 / 255f, 229 / 255f, 1, 1);
        }
        else
        if (index == 2)
        {
            Water.material.SetColor("_Color", new Color(9 / 255f, 66 / 255f, 176 / 255f, 1));
            RenderSettings.fogColor = new Color(169 / 255f, 229 / 255f, 1, 1);
        }
        else
        if (index == 3)
        {
            Water.material.SetColor("_Color", new Color(124 / 255f, 69 / 255f, 86 / 255f, 1));
            RenderSettings.fogColor = new Color(255/255f, 227/255f, 174/255f, 1);
        }else
        if (index == 4)
        {
            Water.material.SetColor("_Color", new Color(32 / 255f, 117 / 255f, 203 / 255f, 1));
            RenderSettings.fogColor = new Color(169 / 255f, 229 / 255f, 1, 1);
        }

       

    }
    
    //创建LevelParent
    public void SetParent(Transform tran)
    {
        tran.SetParent(transform);
        // Besides reparenting, the level object is recorded in lListLevel.
        lListLevel.Add(tran.gameObject);
    }

    

    public void BgMove()
    {
        // Copies the backdrop's local position onto the model so the two layers line up.
        bgModel.transform.localPosition = bg.transform.localPosition;
    }

    public void ChangebgModel(Vector3 Pos)
    {
        bg.transform.localPosition = Pos;
        bgModel.transform.localPosition = Pos;
    }
    private GameObject lastBg;
    public void ChangeBg(int index)
    {
        if (lastBg!=null)
        {
            lastBg.SetActive(false);
        }
        // index is 1-based. With three backdrops, 3 shows the last child, while 4 returns after
        // the previous backdrop was already hidden, leaving none shown.
        if (bg.transform.childCount<index)
        {
            return;
        }
        lastBg = bg.transform.GetChild(index-1).gameObject;
        lastBg.SetActive(true);
    }

    public void ChangeBigBg(int index)
    {
        // Hides the current theme root through bg's parent, so InitLevel must already have set bg.
        bg.parent.gameObject.SetActive(false);
        bg = ThemeArray[index].transform.GetChild(0);
        bgModel = ThemeArray[index].transform.GetChild(1);
        // Unlike in InitLevel, the new theme's children keep their current local positions.
        bg.parent.gameObject.SetActive(true);

        LPWAsset.LowPolyWaterScript Water = bgModel.transform.Find("Water").GetComponent<LPWAsset.LowPolyWaterScript>();
        Debug.Log("123213  :  " + index);
        switch (index)
        {
            
            case 0:
                Water.material.SetColor("_Color", new Color(32 / 255f, 117 / 255f, 203 / 255f, 1));
                RenderSettings.fogColor = new Color(169 / 255f, 229 / 255f, 1, 1);
                break;
            case 1:
                Water.material.SetColor("_Color", new Color(44 / 255f, 140 / 255f, 208 / 255f, 1));
                RenderSettings.fogColor = new Color(169 / 255f, 229 / 255f, 1, 1);
                break;
            case 2:
                Water.material.SetColor("_Color", new Color(9 / 255f, 66 / 255f, 176 / 255f, 1));
                RenderSettings.fogColor = new Color(169 / 255f, 229 / 255f, 1, 1);
                break;
            case 3:
                Water.material.SetColor("_Color", new Color(124 / 255f, 69 / 255f, 86 / 255f, 1));
                RenderSettings.fogColor = new Color(255 / 255f, 227 / 255f, 174 / 255f, 1);
                break;
            case 4:
                Water.material.SetColor("_Color", new Color(32 / 255f, 117 / 255f, 203 / 255f, 1));
                RenderSettings.fogColor = new Color(169 / 255f, 229 / 255f, 1, 1);
                break;
        }

       // Starts the new theme on its first backdrop; lastBg still refers to the old theme's
       // backdrop, so that one gets hidden.
       ChangeBg(1);
    }

}
