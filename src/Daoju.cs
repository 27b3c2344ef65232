/*
 * Each frame pulls every collider on layer 10 within 8 units toward a point 4 units along world
 * forward from this object, closing deltaTime × 5 of the gap per frame.
 */
using UnityEngine;

public class Daoju : MonoBehaviour {

    private void Update()
    {
        chitie();
    }

    //磁铁特效
    void chitie()
    {
        Collider[] mCollider = Physics.OverlapSphere(transform.position, 8, 1 << 10);
        for (int i = 0; i < mCollider.Length; i++)
        {
            mCollider[i].transform.position = Vector3.Lerp(mCollider[i].transform.position, transform.position + Vector3.forward * 4f, Time.deltaTime * 5);
        }
    }
}
