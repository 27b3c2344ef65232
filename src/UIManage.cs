/*
 * Owns the UI camera and its canvas, and creates, caches and hands out panels by name. The
 * constructor runs on first use of Instance: it instantiates the UICamera prefab, takes the canvas
 * from the camera's first child and adds an EventSystem, and all of these are kept across scene
 * loads. GetPanel instantiates a panel prefab on first request and returns the cached panel
 * afterwards. ILoadResPanel loads a batch asynchronously, hides each panel and advances the
 * loading bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManage
{
    private static UIManage mInstance = null;

    public static UIManage Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new UIManage();
            }
            return mInstance;
        }
    }

    private Camera m_camera2D;
    private Canvas m_canvas;
    private RectTransform m_canvasRT;

    private Dictionary<string, UIBase> m_dicUIBase;
    /// <summary>
    /// A panel's prefab path is this folder plus its name, and the same name serves as the cache
    /// key and the object name.
    /// </summary>
    private string m_strPath = "UI/";

    public Camera pCamera2D
    {
        get { return m_camera2D; }
    }

    public Canvas pCanvas
    {
        get { return m_canvas; }
    }

    public RectTransform pCanvasRT
    {
        get { return m_canvasRT; }
    }

    public IEnumerator ILoadResPanel(List<string> _lstUIName)
    {
        int iFinishCount = 0;
        // The batch shares 50 units of loading progress: with 5 panels, each one adds 10.
        float fFillAmount = 50.0f / _lstUIName.Count;
        List<ResourceRequest> lstResourceRequest = new List<ResourceRequest>();
        for (int i = 0; i < _lstUIName.Count; ++i)
        {
            lstResourceRequest.Add(Resources.LoadAsync(m_strPath + _lstUIName[i]));
        }

        // Polls once per frame until every request is done, then instantiates in list order so
        // each asset matches its name.
        while (true)
        {
            iFinishCount = 0;
            for (int i = 0; i < lstResourceRequest.Count; ++i)
            {
                if (lstResourceRequest[i].isDone)
                {
                    ++iFinishCount;
                }
            }
            if (iFinishCount >= lstResourceRequest.Count)
            {
                for (int i = 0; i < lstResourceRequest.Count; ++i)
                {
                    GameObject gameObj = Object.Instantiate(lstResourceRequest[i].asset) as GameObject;
                    gameObj.name = _lstUIName[i];
                    gameObj.transform.SetParent(m_canvas.transform);
                    RectTransform rt = gameObj.GetComponent<RectTransform>();
                    rt.anchoredPosition3D = Vector3.zero;
                    // A zero sizeDelta makes the panel's rect match its anchors, so it fills the
                    // canvas when the anchors stretch.
                    rt.sizeDelta = new Vector2(0, 0);
                    gameObj.transform.localScale = Vector3.one;
                    UIBase uib = gameObj.GetComponent<UIBase>();
                    uib.Init();
                    // Batch-loaded panels start hidden, while GetPanel leaves a panel as Init
                    // leaves it.
                    uib.Hide();
                    // Add throws if the name is already cached, so a batch must not include panels
                    // already fetched through GetPanel.
                    m_dicUIBase.Add(_lstUIName[i], uib);
                    // One panel per frame; after the yield, the loading bar advances through the
                    // LoadingPanel that LoadGame shows.
                    yield return 0;
                    (GetPanel("LoadingPanel") as LoadingPanel).AddFillAmount(fFillAmount);
                }
                yield break;
            }
            else
            {
                yield return 0;
            }
        }
    }

    public UIManage()
    {
        GameObject uiObj = Object.Instantiate(Resources.Load("UI/UICamera")) as GameObject;
        uiObj.name = "UICamera";
        uiObj.transform.position = new Vector3(0, 100, 0);
        m_camera2D = uiObj.GetComponent<Camera>();
        Object.DontDestroyOnLoad(m_camera2D.gameObject);

        m_dicUIBase = new Dictionary<string, UIBase>();
        m_canvas = m_camera2D.transform.GetChild(0).GetComponent<Canvas>();
        m_canvasRT = m_canvas.GetComponent<RectTransform>();

        // 添加EventSystem
        GameObject go = Object.Instantiate(Resources.Load("UI/EventSystem")) as GameObject;
        Object.DontDestroyOnLoad(go);
    }

    public UIBase GetPanel(string _uiName)
    {
        if (!m_dicUIBase.ContainsKey(_uiName))
        {
            Object uiPrefab = Resources.Load(m_strPath + _uiName);
            // A missing prefab returns null and nothing is cached, so the next call tries the load
            // again.
            if (uiPrefab == null)
            {
                return null;
            }
            if (m_camera2D == null)
            {
                m_camera2D = GameObject.Find("UICamera").GetComponent<Camera>();
            }
            GameObject uiObj = Object.Instantiate(uiPrefab) as GameObject; 
            uiObj.name = _uiName;
            uiObj.transform.SetParent(m_canvas.transform);
            RectTransform rt = uiObj.GetComponent<RectTransform>();
            rt.anchoredPosition3D = Vector3.zero;
            rt.sizeDelta = new Vector2(0, 0);
            uiObj.transform.localScale = Vector3.one;
            UIBase uib = uiObj.GetComponent<UIBase>();
            uib.Init();
            m_dicUIBase.Add(_uiName, uib);
            return uib;
        }
        else
        {
            return m_dicUIBase[_uiName];
        }
    }

    public T Get<T>(string _uiName)
    {
        object panel = GetPanel(_uiName);
        // Returns default(T), which is null for reference types, when the panel is missing or is
        // not a T.
        return panel is T ? (T)panel : default(T);
    }

    public void ResetParent(string _uiName)
    {
        // Detaching the panel and reattaching it to the camera's first child places it last among
        // its siblings, so it draws on top.
        m_dicUIBase[_uiName].transform.SetParent(null);
        m_dicUIBase[_uiName].transform.SetParent(m_camera2D.transform.GetChild(0));
        RectTransform rt = m_dicUIBase[_uiName].GetComponent<RectTransform>();
        rt.anchoredPosition3D = Vector3.zero;
        rt.sizeDelta = new Vector2(0, 0);
    }

    public void ClearUI()
    {
        foreach (UIBase uib in m_dicUIBase.Values)
        {
            Object.Destroy(uib.gameObject);
        }
        m_dicUIBase.Clear();
    }
}
