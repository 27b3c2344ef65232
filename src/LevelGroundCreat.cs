/*
 * Lays out the child small levels of one big level end to end along z and builds their roads. It
 * registers itself with LevelManger as the current level, or as the standby level if a current one
 * already exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelGroundCreat : MonoBehaviour {

    public LevelLogic[] arrayLevel;//每一关的小地图

    //初始化小地图物体

    private void OnEnable()
    {
        StartCoroutine(CreatSmallLevel());
        if (LevelManger.Instance.nowLevel == null)
        {
            LevelManger.Instance.nowLevel = this;
        }else
            LevelManger.Instance.NextLevel = this;
    }

    IEnumerator CreatSmallLevel()
    {
        yield return new WaitForSeconds(0.2f);
        //大一关总共的小地图个数
        int count = transform.childCount;

        Vector3 zPos = Vector3.zero;
        arrayLevel = new LevelLogic[count];  //初始化小地图对象
        for (int i = 0; i < count; i++)
        {
            arrayLevel[i] = transform.GetChild(i).GetComponent<LevelLogic>();
            arrayLevel[i].transform.localPosition = zPos;
            // IDs are 1-based, and PassLogic subtracts one to index its awards.
            arrayLevel[i].smallLevelID = i + 1;
            arrayLevel[i].CreatLu();
            yield return new WaitForSeconds(0.3f);
            // Each road segment is 20 long, so RoadLength 3 moves the next small level 70 further
            // on, leaving a 10 unit gap.
            zPos.z += arrayLevel[i].RoadLength * 20 + 10;
        }
    }

    public void AgainGame()
    {

        //大一关总共的小地图个数
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            // Rebuilds roads and props in place, without repositioning or renumbering the small
            // levels.
            transform.GetChild(i).GetComponent<LevelLogic>().CreatLu();
        }


    }
}
