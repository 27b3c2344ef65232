/*
 * Spins the object about its local up axis at rotaSpeed degrees per second.
 */
using UnityEngine;

public class autoRota : MonoBehaviour {
    public float rotaSpeed = 30;
    void Update()
    {
        transform.Rotate(Vector3.up, Time.deltaTime * rotaSpeed);
    }
}
