/*
 * Builds one small level: a row of road segments chosen by RoadType, a finish trigger at the end,
 * an optional tunnel, and props that depend on mPropType. Prop and pickup prefabs are chosen by
 * the names of the marker transforms in point and pickPoint. The level's scale and smallProp
 * settings are copied onto the spawned objects. CreatLu is the entry point and is normally called
 * by LevelGroundCreat after it sets smallLevelID.
 */
using UnityEngine;
using DG.Tweening;

public class LevelLogic : MonoBehaviour
{

    public enum PropType
    {
        Shape,//方流
        Air,//空中
        Ball_Big//大球
    }

    public PropType mPropType;

    public string mSmallProp;

    public Transform[] point;//三个初始道具位置

    public Transform[] pickPoint;//捡东西初始位置

    [HideInInspector]
    public int smallLevelID;

    public bool bTest;

    public float bScale = 1;
    //浮空物体移动时间和速度
    public AirModel AirModel;
    public float playerMoveSpeed;
    public int RoadType = 1;
    //道路长度
    public int RoadLength;

    private Transform finishObj;
    // Use this for initialization
    void Start()
    {
        // With bTest set, the level builds itself on start without LevelGroundCreat.
        if (bTest)
        {
            CreatLu();
        }
    }

    /// <summary>
    /// 方算法
    /// </summary>
    private void Create()
    {
        for (int i = 0; i < point.Length; i++)
        {
            GameObject mProp = ObjectPool.GetInstance().GetObj("Prefabs/Form/" + point[i].name, point[i].name, point[i].position);
            PropCreate mpc = mProp.GetComponent<PropCreate>();
            // Settings are copied before StartCreate, so it runs with this level's scale and prop
            // name.
            mpc.bScale = bScale;
            mpc.smallProp = mSmallProp;
            mpc.StartCreate();

        }



    }

    public void CreatLu()
    {
        // RoadType 2 gives Lu02; a type whose prefab cannot be loaded falls back to Lu01.
        string roadName = "Lu0" + RoadType;
        if (Resources.Load("Prefabs/Road/"+roadName)==null)
        {
            roadName = "Lu01";
        
        }
        Vector3 pos = transform.position;
        for (int i = 0; i < RoadLength; i++)
        {  
            ObjectPool.GetInstance().GetObj("Prefabs/Road/" + roadName, roadName, pos);
            pos.z += 20;
        }

        // After the loop, pos is one slot past the last segment. For RoadLength 3 starting at z 0,
        // the segments sit at 0, 20 and 40, and the finish goes to 50.
        pos.z -=10;
        if (finishObj == null)
        {
            // The finish child is looked up once and then cached.
            finishObj = transform.Find("Finish");
 
        }
        finishObj.position = pos;
        finishObj.GetComponent<PassLogic>().now_sLevel = smallLevelID;
        finishObj.GetComponent<PassLogic>().roadName = roadName;

        // The tunnel sits 10 beyond the finish, and LevelManger records a point 30 past the
        // tunnel.
        if (transform.Find("suidao")!=null)
        {
            transform.Find("suidao").position = pos + Vector3.forward * 10;

            LevelManger.Instance.suidaoPos = transform.Find("suidao").position + Vector3.forward * 30;
        }
       
        
        CreateProp();

        for (int i = 0; i < pickPoint.Length; i++)
        {
            ObjectPool.GetInstance().GetObj("Prefabs/Prop/" + pickPoint[i].name, pickPoint[i].name, pickPoint[i].position);
        }
    }

    //地面道具
    public void CreateProp()
    {
        switch (mPropType)
        {
            case PropType.Shape://方流
                Create();
                break;
            case PropType.Air://空中道具
                                //计算取值
                Transform pAir = ObjectPool.GetInstance().GetObj("Prefabs/Prop/Air", "Air", point[0].position).transform;
                // Stops tweens left on the pooled object without completing them, so a reused
                // object does not keep moving from its previous use.
                pAir.DOKill(false);
                pAir.position = point[0].position;
                PropCollision pc = pAir.GetComponent<PropCollision>();
                // Copies each marker's world position, so the Air prop receives positions rather
                // than the transforms themselves.
                pc.point = new Vector3[this.point.Length];
                for (int i = 0; i < this.point.Length; i++)
                {
                    pc.point[i] = this.point[i].position;
                }

                pc.moveTime = this.AirModel.airMoveTime;
                pc.bScale = bScale;
                pc.smallProp = mSmallProp;
                break;
            case PropType.Ball_Big://大球
                for (int i = 0; i < point.Length; i++)
                {
                    // Big balls spawn 4 units above their markers with gravity turned off.
                    GameObject go = ObjectPool.GetInstance().GetObj("Prefabs/Prop/" + point[i].name, point[i].name, point[i].position + Vector3.up * 4);
                    PropCollision propcollision = go.transform.GetComponent<PropCollision>();
                    go.GetComponent<Rigidbody>().useGravity = false;
                    propcollision.bScale = bScale;
                }
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
    }
}
