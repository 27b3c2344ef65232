/*
 * Moves the player forward along z at currentSpeed on each physics step while canMove is set. x
 * follows a finger or mouse drag on the ground and is clamped to a lane from -3.5 to 3.5.
 * ChangeSpeed starts, stops and rescales movement, and fetches the camera that the drag raycasts
 * need. Trigger pickups switch on the plate or grow the player. At the finish, PushProp sweeps a
 * pusher child forward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour
{
    //角色
    private Rigidbody mRig;
    //手指偏移量
    private Vector3 fingerOffset;
    //偏移量
    private Vector3 turnAmount;
    //地面层级
    public LayerMask groundLayer;
    //移动速度
    public float currentSpeed;
    //敏捷度
    private float agility = 13;
    private Transform pushObj;

    //角色当前速度
    private float mCurrentSpeed;

    public GameObject chitie;
    private GameObject tieban;

    private Camera mainCamera;
    private Transform mModel;
    public bool canMove;
    public bool bTest;
    public bool bMagnet;
    private bool isClick;


    void Awake()
    {

        mRig = GetComponent<Rigidbody>();
        pushObj = transform.Find("Push");
        mModel = transform.Find("Model");
        // mCurrentSpeed keeps the base speed that ChangeSpeed types 1 and 2 scale from.
        mCurrentSpeed = currentSpeed;

        // Without bTest, the camera is fetched in ChangeSpeed instead.
        if (bTest)
        {
            mainCamera = Camera.main;
        }


    }

    public void Init()
    {
        // Zeroing the target x puts the player back in the centre on the next move step.
        turnAmount.x = 0;
        MagnetShow(false);
        tiebanShow(false);
        transform.localScale = Vector3.one;
    }

    void FixedUpdate()
    {
        if (canMove)
        {
            PlayerMove();
        }
    }

    //玩家移动
    public void PlayerMove()
    {

        RaycastHit hitpoint;

     
        // A drag starts when a held press hits groundLayer within 80 units; the stored offset
        // stops the player jumping under the finger.
        if (!isClick && Input.GetMouseButton(0) && Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hitpoint, 80, groundLayer))
        {
            fingerOffset = transform.position - hitpoint.point;

            isClick = true;
        }

        // While dragging, this ray uses no layer mask, so any collider under the finger sets the
        // target.
        if (isClick && Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hitpoint, 80))
        {
            // This runs from FixedUpdate, so deltaTime is the fixed step; with 0.02 s, x moves
            // 0.26 of the way toward the finger target each step.
            turnAmount.x = Mathf.Lerp(turnAmount.x, hitpoint.point.x + fingerOffset.x, Time.deltaTime * agility);
        }

        if (!Input.GetMouseButton(0))
        {
            isClick = false;
        }

        turnAmount.x = Mathf.Clamp(turnAmount.x, -3.5f, 3.5f);
        turnAmount.y = transform.position.y;
        // y is kept from the current position, so MovePosition only changes x and z.
        turnAmount.z = transform.position.z + currentSpeed * Time.deltaTime;
        mRig.MovePosition(turnAmount);
    }

    public void PushProp()
    {

        pushObj.gameObject.SetActive(true);



        StartCoroutine(Push());
    }
    IEnumerator Push()
    {
        pushObj.gameObject.SetActive(true);
        Rigidbody pushBody = pushObj.GetComponent<Rigidbody>();
        Vector3 pushPos = Vector3.zero;
        while (pushObj.localPosition.z < 4)
        {
            // pushPos accumulates and is added to the current position every frame, so the step
            // grows; at 60 fps, the nth frame moves about n × 0.01.
            pushPos.z += Time.deltaTime * 0.6f;
            pushBody.MovePosition(pushPos + pushObj.position);
            yield return new WaitForEndOfFrame();
        }
        // The loop ends once the pusher is 4 units ahead of the player; then it is reset and
        // hidden.
        pushObj.localPosition = Vector3.zero;
        pushObj.gameObject.SetActive(false);
    }

    void pushZero()
    {
        pushObj.localPosition = Vector3.zero;
        pushObj.gameObject.SetActive(false);
    }



    public void ChangeSpeed(int changeType, float speed = 0)
    {
        if (mainCamera == null)
        {
            mainCamera = CameraManger.Instance.transform.GetChild(0).GetComponent<Camera>();
        }
        // Any changeType other than 0 leaves movement enabled, and values above 3 keep the current
        // speed.
        canMove = true;
        switch (changeType)
        {
            case 0:
                canMove = false;
                isClick = false;
                currentSpeed = 0;
                break;
            case 1:
                currentSpeed = mCurrentSpeed;
                break;
            case 2:
                // A base speed of 10 gives 13.
                currentSpeed = mCurrentSpeed * 1.3f;
                break;
            case 3:
                // Type 3 also replaces the base speed, so later type 1 and 2 calls scale from it.
                currentSpeed = speed;
                mCurrentSpeed = speed;
                break;
        }
    }

    public void MagnetShow(bool show)
    {
        // Matches the magnet's scale to the model's before toggling it; bMagnet mirrors its
        // visibility.
        chitie.transform.localScale = mModel.localScale;
        chitie.SetActive(show);
        bMagnet = show;
    }

    public void tiebanShow(bool show)
    {
        // The plate is taken from the pool once, parented at the player's origin and cached; later
        // calls only toggle it.
        if (tieban == null)
        {
            tieban = ObjectPool.GetInstance().GetObj("Prefabs/player/PlayerCube", "PlayerCube");
            tieban.transform.SetParent(transform);
            tieban.transform.localPosition = Vector3.zero;
            tieban.transform.localScale = mModel.localScale;
        }
        tieban.SetActive(show);
    }

    public void PlayerGiant(float scale)
    {
        // Tweens to a uniform scale over one second; passing 1 restores normal size.
        transform.DOScale(scale, 1);
    }



    private void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Passivity")
        {
            //铁板道具
            if (other.name == "daoju_01")
            {
                ObjectPool.GetInstance().RecycleObj(other.gameObject);
                tiebanShow(true);
            }
            //巨人道具
            else if (other.name == "daoju_02")
            {

                ObjectPool.GetInstance().RecycleObj(other.gameObject);
                PlayerGiant(1.5f); //玩家变大

            }
        }
    }



}
