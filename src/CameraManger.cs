/*
 * Follows the player each frame at a fixed height and depth offset while leaving the camera's x
 * unchanged, and fetches the player from GameController the first time it is needed. ChangeYPos
 * starts coroutines that ease yPos down or up, so the follow height changes smoothly; the Q and W
 * keys trigger them too. ChangeBgSprite shows one backdrop panel and hides the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManger : MonoBehaviour {
  
    private static CameraManger mInstance = null;
    public static CameraManger Instance
    {
        get { return mInstance; }
    }

    public Transform pPlayer;


    public GameObject[] bgPanel;

    public float lastYPos;
    public float xPos;
    public float yPos;
    public float zPos;

    private Vector3 offset;
    private Vector3 move;

    void Awake()
    {
        mInstance = this;

 
        // lastYPos keeps the inspector height from before any coroutine changes yPos.
        lastYPos = yPos;
    }
    void Update()
    {
        CameraMove();

        if (Input.GetKeyDown(KeyCode.Q))
        {
            ChangeYPos(1);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            ChangeYPos(2);
        }

    }

    [HideInInspector]
    void CameraMove()
    {
        if (pPlayer == null)
        {
            pPlayer = GameController.GetInstance().Player.transform;
        }
        offset.x = xPos;
        offset.y = yPos;
        offset.z = zPos;
    
        // The move is the gap from the camera to the player plus offset, so adding it puts the
        // camera exactly on that spot each frame; zeroing x keeps the camera's own x.
        move = pPlayer.transform.position - gameObject.transform.position + offset;
        move.x = 0;
        transform.position += move;
    }

    public void ChangeYPos(int index)
    {
        //初级
        if (index == 1)
        {
            StartCoroutine(ChangeLowYPos());
        }
        //高级
        else
        {
            StartCoroutine(ChangeHighYPos());
        }
    }
    
    IEnumerator ChangeLowYPos()
    {
        // After a two second delay, yPos drops by 3 units per second until it is 8 or less; from
        // 13 this takes about 1.7 seconds.
        yield return new WaitForSeconds(2);
        while (yPos > 8)
        {
            yield return new WaitForEndOfFrame();
            yPos -= Time.deltaTime * 3;
        }
    }

    IEnumerator ChangeHighYPos()
    {
        // After the same delay, yPos rises by 6 units per second until it reaches 13 or more.
        yield return new WaitForSeconds(2);
        while (yPos < 13)
        {
            yield return new WaitForEndOfFrame();
            yPos += Time.deltaTime * 6;
        }
    }

    //更换背景
    public void ChangeBgSprite(int index)
    {
      
        // The loop covers five panels, so bgPanel needs at least five entries; an index outside 0
        // to 4 hides them all.
        for (int i = 0; i < 5; i++)
        {
            if (i == index)
            {
                bgPanel[i].SetActive(true);
            }
            else
            {
                bgPanel[i].SetActive(false);
            }
        }
    }
  
  

}
