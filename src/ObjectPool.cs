/*
 * Reuses GameObjects by name. GetObj returns a pooled instance when one exists; otherwise it
 * instantiates a prefab that is loaded once from Resources and cached under that name. RecycleObj
 * deactivates an object, parks it under a holding parent and files it under its object name, so
 * that name must match the key used to get it. PrestrainObj creates the two parent transforms,
 * which survive scene loads, and fills the pool; RecycleAllObj depends on those parents.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    private static ObjectPool instance;

    public Transform poolGetParent;
    public Transform poolRecParent;   

    /// <summary>
    /// Free instances for each object name; a list can be empty once all of its instances have been
    /// handed out.
    /// </summary>
    private Dictionary<string, List<GameObject>> pool;
    /// <summary>
    /// Prefab for each object name, so each Resources path is loaded once per name; a name stays
    /// bound to the first path given for it.
    /// </summary>
    private Dictionary<string, GameObject> prefabs;

    private Vector3 recyclePos = new Vector3(999, 999, 999);

    private ObjectPool()
    {
        pool = new Dictionary<string, List<GameObject>>();
        prefabs = new Dictionary<string, GameObject>();
    }

    //降低获取物体方法的重复书写量
    public static ObjectPool GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPool();
        }

        return instance;
    }

    //获取物体
    /*
     * objPlace:获取物体相对路径
     * objName：物体的名称【重名不影响 cube(2).obj】
     */

    public GameObject GetObj(string objPlace, string objName)
    {
        GameObject objCache = null;

        //如果量池中有需要的物体 且 集合中至少有一个物体--》直接返回第一个物体
        if (pool.ContainsKey(objName) && pool[objName].Count > 0)
        {
            //获得对象池中第一个物体，并移除集合
            objCache = pool[objName][0];
            objCache.SetActive(true);
            pool[objName].Remove(objCache);
            objCache.transform.SetParent(poolGetParent);
            return objCache;
        }
        GameObject obj = null;
        if (prefabs.ContainsKey(objName))
        {
            obj = prefabs[objName];
        }
        else
        {
            obj = Resources.Load<GameObject>(objPlace);
            prefabs.Add(objName, obj);
        }
        // A fresh instance is renamed to the bare name, replacing Unity's (Clone) suffix, so that
        // RecycleObj, which files by name, returns it to the same list.
        objCache = GameObject.Instantiate(obj);
        objCache.name = objName;

        objCache.transform.SetParent(poolGetParent);
        return objCache;
    }

    public GameObject GetObj(string objPlace, string objName, Vector3 creatPos)
    {
        GameObject objCache = null;

        //如果量池中有需要的物体 且 集合中至少有一个物体--》直接返回第一个物体
        if (pool.ContainsKey(objName) && pool[objName].Count > 0)
        {
            //获得对象池中第一个物体，并移除集合
            objCache = pool[objName][0];
            objCache.transform.position = creatPos;
            objCache.SetActive(true);
            pool[objName].Remove(objCache);
            objCache.transform.SetParent(poolGetParent);
            return objCache;
        }
        GameObject obj = null;
        if (prefabs.ContainsKey(objName))
        {
            obj = prefabs[objName];
        }
        else
        {
            obj = Resources.Load<GameObject>(objPlace);
            prefabs.Add(objName, obj);
        }
        objCache = GameObject.Instantiate(obj);
        objCache.name = objName;
        objCache.transform.position = creatPos;
        objCache.transform.SetParent(poolGetParent);
        objCache.SetActive(true);
        return objCache;
    }

    //回收物体
    public void RecycleObj(GameObject obj)   
    {
        // Objects tagged Prop or Big must carry a Rigidbody; its velocity and rotation are zeroed
        // so a reused object starts from rest.
        if (obj.tag == "Prop" || obj.tag == "Big")
        {
            obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
            obj.GetComponent<Rigidbody>().isKinematic = true;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.GetComponent<Rigidbody>().isKinematic = false;
        }
        obj.SetActive(false);
        obj.transform.position = recyclePos;
        obj.transform.SetParent(poolRecParent);
        /* 将物体做失活处理后，按物体名重新添加到对应的物体池中，
         * 获得物体的时候，根据名字，就能获得不同物体，无需重新创建新物体，节约性能
         */
        if (pool.ContainsKey(obj.name))
            pool[obj.name].Add(obj);
        else
            pool.Add(obj.name, new List<GameObject>() { obj });
    }

    /// <summary>
    /// Loads or reuses the cached prefab, instantiates it and recycles it at once, so each call
    /// adds one inactive instance to the pool.
    /// </summary>
    public GameObject PrestrainPool(string objPlace, string objName)
    {
        GameObject pre = null;
        GameObject obj = null;
        if (prefabs.ContainsKey(objName))
        {
            pre = prefabs[objName];
        }
        else
        {
            pre = Resources.Load<GameObject>(objPlace);
            prefabs.Add(objName, pre);
        }
        obj = GameObject.Instantiate(pre);
        obj.name = objName;
        obj.transform.SetParent(poolRecParent);
        RecycleObj(obj);
        return obj;
    }

    public void PrestrainObj()
    {
        // The parents are created only on the first call; later calls just add more pooled
        // instances.
        if (poolGetParent == null)
        {
            poolGetParent = new GameObject().transform;
            poolRecParent = new GameObject().transform;

            poolGetParent.name = "PoolGetParent";
            poolRecParent.name = "PoolRecParent";
            GameObject.DontDestroyOnLoad(poolGetParent.gameObject);
            GameObject.DontDestroyOnLoad(poolRecParent.gameObject);
        }
        PrestrainPool("Prefabs/Prop/Air", "Air");
        // Ten of each listed prop are preloaded, eighty in all, plus one Air.
        for (int i = 0; i < 10; i++)
        {
            PrestrainPool("Prefabs/Prop/ball1", "ball1");
            PrestrainPool("Prefabs/Prop/ball2", "ball2");
            PrestrainPool("Prefabs/Prop/ball3", "ball3");
            PrestrainPool("Prefabs/Prop/candy1", "candy1");
            PrestrainPool("Prefabs/Prop/candy2", "candy2");
            PrestrainPool("Prefabs/Prop/cube1", "cube1");
            PrestrainPool("Prefabs/Prop/cube2", "cube2");
            PrestrainPool("Prefabs/Prop/cube3", "cube3");

        }
    }

    public void RecycleAllObj()
    {
        // RecycleObj moves the child under poolRecParent, so the child count drops on each pass
        // and the loop ends when the handout parent is empty.
        while (poolGetParent.childCount > 0)
        {
            RecycleObj(poolGetParent.GetChild(0).gameObject);
        }
    }
}
