/*
 * Handles level props that the player touches, chosen by name or tag. "Air" follows a path while
 * dropping smallProp copies. "Big" starts falling and, on hitting Ground, breaks into smallProp
 * copies. "suidao" either finishes the game at level 25 or loads the next level and resets
 * GamePanel for it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

// 关卡上的障碍物脚本
public class PropCollision : MonoBehaviour
{
    [HideInInspector]
    public Vector3[] point;
    [HideInInspector]
    public float moveTime;
    public float bScale;
    public string smallProp;

    void OnEnable()
    {
        // Turns back on the collider that an earlier Air trigger switched off, so a reused pooled
        // object can trigger again.
        if (this.GetComponent<BoxCollider>() != null)
            this.GetComponent<BoxCollider>().enabled = true;
    }

    //玩家碰到关卡障碍物
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (this.gameObject.name == "Air")
            {
                // Disabling the collider first stops the path and the dropping from starting
                // twice. DOPath follows a Catmull-Rom curve through point over moveTime seconds.
                this.GetComponent<BoxCollider>().enabled = false;
                transform.DOPath(point, moveTime, PathType.CatmullRom, PathMode.Full3D, 10);
                this.StartCoroutine(DropBall());
            }
            else if (this.gameObject.tag == "Big")
            {
                this.transform.GetComponent<Rigidbody>().useGravity = true;
            }
            else if (this.gameObject.name == "suidao")
            {
                if (PlayerData.Instance.pLevel == 25)
                {
                    GamePanel panel = UIManage.Instance.GetPanel("GamePanel") as GamePanel;
                    panel.FinishGame();
                }
                else
                {
                    SEHAudioManager.Instance.PlayAudio("ui_pass", false, true, AudioType.Sound);
                    // All pooled objects are recycled before the next level is fetched, so the new
                    // level is not swept away with the old one.
                    ObjectPool.GetInstance().RecycleAllObj();
                    PlayerData.Instance.pLevel++;
                    string levelName = "Level" + PlayerData.Instance.pLevel;
                    GameObject levelGo = ObjectPool.GetInstance().GetObj("Prefabs/Level/" + levelName, levelName,
                        LevelManger.Instance.suidaoPos);
                    LevelManger.Instance.SetParent(levelGo.transform);
                    LevelManger.Instance.ChangeNextLevel();
                    // pLevel was just increased, so index pLevel - 1 unlocks the new level; for
                    // level 6 that is index 5.
                    PlayerData.Instance.pLevelLock[PlayerData.Instance.pLevel - 1] = 1;
                    

                    GamePanel panel = UIManage.Instance.GetPanel("GamePanel") as GamePanel;
                    panel.InitLevelLine(true);
                    panel.AgainGame();
                    PlayerData.Instance.Save();
                    LevelManger.Instance.ChangebgModel(transform.position);

                    if (panel.b_UseBox)
                    {
                        BoxPanel bPanel = UIManage.Instance.GetPanel("BoxPanel") as BoxPanel;
                        bPanel.Show();
                    }
                }
            }

        }
    }

    //碰到地之后
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            // The first child holds the spawn markers. A smallProp copy scaled by bScale appears
            // at each marker, then gravity is turned off before this object goes back to the pool.
            Transform tran = transform.GetChild(0);
            if (this.gameObject.tag == "Big")
            {
                for (int i = 0; i < tran.childCount; i++)
                {
                    GameObject go = ObjectPool.GetInstance().GetObj("Prefabs/Prop/" + smallProp, smallProp, tran.GetChild(i).position);
                    go.transform.localScale = Vector3.one * bScale;
                }
                this.transform.GetComponent<Rigidbody>().useGravity = false;
                ObjectPool.GetInstance().RecycleObj(this.gameObject);

            }
        }
    }



    IEnumerator DropBall()
    {
        // The position is checked before the 0.15 s wait, so one more copy can appear after the
        // prop has crossed x = ±4.5.
        while (transform.position.x < 4.5f && transform.position.x > -4.5f)
        {
            yield return new WaitForSeconds(0.15f);
            GameObject go = ObjectPool.GetInstance().GetObj("Prefabs/Prop/" + smallProp, smallProp, transform.position);
            go.transform.localScale = Vector3.one * bScale;
        }
        yield return 0;
    }


}
