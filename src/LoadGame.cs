/*
 * Runs startup once, on the first Start of this component. It loads player data, creates an empty
 * RefreshUpdateData object, keeps the scene's EventSystem across scene loads and shows the loading
 * panel, then saves when PlayerData.ZeroUpdateData returns true. The static flag stops later
 * instances, such as one in a reloaded scene, from repeating this. Escape asks SystemCaller
 * whether to quit, and losing focus or quitting records the offline time and saves.
 */
using UnityEngine;

public class LoadGame : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; it is cleared once startup finishes.
    /// </summary>
    private static bool m_bIsInit = true; 

    private static LoadGame mInstance;

    public static LoadGame Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new LoadGame();
            }
            return mInstance;
        }
    }

    void Start()
    {
        mInstance = this;
        if (m_bIsInit)
        {
            // 初始化数据
            PlayerData.Instance.Load();
            // 创建游戏刷新器对象
            new GameObject("RefreshUpdateData");
            // 切场景EventSystem丢失
            GameObject go = GameObject.Find("EventSystem");
            Object.DontDestroyOnLoad(go);

            UIManage.Instance.GetPanel("LoadingPanel").Show();

            if (PlayerData.Instance.ZeroUpdateData())
            {
                Debug.LogError("零点刷新");
                // 保存
                PlayerData.Instance.Save();
            }
            m_bIsInit = false;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SingletonNoMono<SystemCaller>.Instance.QuitGameCtr() == 1)
                SingletonNoMono<SystemCaller>.Instance.QuitGame();
        }
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        // --静音
        SEHAudioManager.Instance.MuteAllAudio(!focusStatus);

        // 游戏进入后台
        if (!focusStatus)
        {
            PlayerData.Instance.pOffLineTime = System.DateTime.Now.ToString();
            PlayerData.Instance.Save();
        }
    }

    private void OnApplicationQuit()
    {
        // 设置数据
        PlayerData.Instance.pOffLineTime = System.DateTime.Now.ToString();
        PlayerData.Instance.Save();
    }
}
