/*
 * Finish trigger of a small level. It counts props pushed into it; when the player arrives, it
 * stops the player and sweeps props forward, then after about three seconds pays coins and decides
 * success or failure. Success recycles the collected objects, raises a second road piece into
 * place and reports to GamePanel. Failure offers ResurgencePanel for the first two failures and
 * ends the game on the third. LevelLogic.CreatLu sets now_sLevel and roadName before play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PassLogic : MonoBehaviour
{
    private Animator ES_Wall;

    //游戏小关卡通过个数
    public int pass_num;
    public TextMesh passText;

    //目前个数
    private int now_num;

    [HideInInspector]
    public int now_sLevel;
    [HideInInspector]
    public string roadName;

    private List<GameObject> list_Obj;

    private GamePanel mGamepanel;

    private bool bFinish;

    void Start()
    {
        ES_Wall = transform.Find("ES_Wall").GetComponent<Animator>();
        ES_Wall.gameObject.SetActive(false);
        list_Obj = new List<GameObject>();

        passText.text = "0 / " + pass_num.ToString();

        mGamepanel = (GamePanel)UIManage.Instance.GetPanel("GamePanel");
        bFinish = false;
    }

    private void OnEnable()
    {
        // Resets the counters whenever the level is re-enabled, as LevelManger.LevelAgain does.
        now_num = 0;
        list_Obj = new List<GameObject>();
        passText.text = "0 / " + pass_num.ToString();
        bFinish = false;
    }


    private void OnTriggerEnter(Collider other)
    {

        // bFinish is set only once the three-second wait ends, so props arriving during it still
        // count.
        if (bFinish)
        {
            return;
        }
        //看到人物走到光圈
        if (other.tag == "Player")
        {
            Player mPlayer = GameController.GetInstance().PlayerScript;

            mPlayer.MagnetShow(false);
            mPlayer.tiebanShow(false);

            mPlayer.PlayerGiant(1);

            mPlayer.ChangeSpeed(0, 0);

            mPlayer.PushProp();

            StartCoroutine(FinishTime());
        }
        else if (other.tag == "Prop")
        {
            
            now_num++;
            passText.text = now_num.ToString() + " / " + pass_num.ToString();
            list_Obj.Add(other.gameObject);
            mGamepanel.ShowPropNum();
        }
        else if (other.tag == "Box")
        {
            mGamepanel.b_UseBox = true;
            // Boxes also go into list_Obj, so they count toward coins but not toward now_num.
            list_Obj.Add(other.gameObject);
        }
    }

    IEnumerator FinishTime()
    {
        float fTime = 0;
        while (fTime < 3)
        {
            fTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        //按收集数量给予玩家金币
        float count = list_Obj.Count;
        // Uses float division: with pass_num 10 and 5 collected objects, the factor is 5 × 0.5 =
        // 2.5 times this small level's award, truncated to an int below. Awards are indexed from
        // zero, hence now_sLevel - 1.
        float coin = count * (count / pass_num) * LevelAwardData.lAward[now_sLevel -1];
        mGamepanel.coinCount += (int)coin;


        bFinish = true;

        if (now_num >= pass_num)
        {
            StartCoroutine(Success());
        }
        else
        {
            SEHAudioManager.Instance.PlayAudio("ui_died", false, true, AudioType.Sound);

            mGamepanel.rCount++;
            passText.text = "失败";
            //出现复活界面
            if (mGamepanel.rCount <= 2)
            {
                ResurgencePanel rPanel = (ResurgencePanel)UIManage.Instance.GetPanel("ResurgencePanel");
                rPanel.mPassLogic = this;
                rPanel.ShowPanel(mGamepanel.rCount);
            }
            else
            {
                mGamepanel.ResultGame();
            }

        }
    }

    IEnumerator Success()
    {
        //收回道具
        for (int i = 0; i < list_Obj.Count; i++)
        {
            //界限特效
            ObjectPool.GetInstance().GetObj("Prefabs/Effect/E_end", "E_end", list_Obj[i].transform.position + Vector3.up);
            //回收道具
            ObjectPool.GetInstance().RecycleObj(list_Obj[i]);
        }
        // CreatLu sets roadName on each build, so Lu01 becomes Lu011 here and that road prefab is
        // loaded.
        roadName += "1";
        yield return new WaitForSeconds(0.5f);
        // The piece spawns 2 units below the finish and tweens to local y 0 over one second.
        GameObject go = ObjectPool.GetInstance().GetObj("Prefabs/Road/" + roadName, roadName, transform.position - Vector3.up * 2);
        go.transform.DOLocalMoveY(0, 1f);
        yield return new WaitForSeconds(1f);

        if (mGamepanel.sLevelNum == 4)
        {
            CameraManger.Instance.ChangeYPos(1);
        }
        mGamepanel.SuccessSmallLevel();

        SEHAudioManager.Instance.PlayAudio("ui_celebrate", false, true, AudioType.Sound);
        ObjectPool.GetInstance().GetObj("Prefabs/Effect/E_Salvo", "E_Salvo", ES_Wall.transform.position);

        list_Obj.Clear();
    }

    //提供看视频继续游戏接口
    public void UseSuccess()
    {
        // Skips the count check and runs the success path directly.
        StartCoroutine(Success());
    }
}
