/*
 * Spawns props 0.2 seconds after StartCreate. propType 1 places a smallProp copy scaled by bScale
 * at each child, propType 2 places one Air prop with its collider enabled, and any other value
 * spawns nothing.
 */
using System.Collections;
using UnityEngine;

public class PropCreate : MonoBehaviour
{
    public int propType;
    public float bScale;
    public string smallProp;

    public void StartCreate()
    {
        StartCoroutine(Prop());
    }

    IEnumerator Prop()
    {
        yield return new WaitForSeconds(0.2f);
        switch (propType)
        {
            case 1:
                for (int i = 0; i < this.transform.childCount; i++)
                {
                    GameObject go = ObjectPool.GetInstance().GetObj("Prefabs/Prop/" + smallProp, smallProp, this.transform.GetChild(i).position);
                    go.transform.localScale = Vector3.one * bScale;
                }
                break;
            case 2:
                GameObject air = ObjectPool.GetInstance().GetObj("Prefabs/Prop/Air", "Air", this.transform.position);
                // Enabling the collider lets the Air prop's trigger fire even if an earlier use
                // left it off.
                air.GetComponent<BoxCollider>().enabled = true;
                break;

        }
    }

}
