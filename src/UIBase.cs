using UnityEngine;

/// <summary>
/// Base of every panel: Show activates it and brings it to the front of the canvas.
/// </summary>
public class UIBase : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        UIManage.Instance.ResetParent(gameObject.name);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
