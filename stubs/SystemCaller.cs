// Stand-in for the bridge to the phone's ad and quit SDK. There is no ad SDK here: no ads are
// hidden, no ad calls back, so the game grants ad rewards at once; quitting is allowed.
using UnityEngine;

public class SystemCaller : SingletonNoMono<SystemCaller>
{
    public int HideAD()
    {
        return 0;
    }

    public int IsAdvCallBack()
    {
        return 0;
    }

    public void ShowADPanel(string id)
    {
        Debug.Log("ShowADPanel " + id);
    }

    public int QuitGameCtr()
    {
        return 1;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
