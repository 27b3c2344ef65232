using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A click or pointer-up calls the bound handler with this button's gameObject; binding again
/// replaces the handler.
/// </summary>
public class UIButton : MonoBehaviour, IPointerClickHandler, IPointerUpHandler
{
    private Action<GameObject> m_onClick;
    private Action<GameObject> m_onUp;

    public void OnBindEventClick(Action<GameObject> _handler)
    {
        m_onClick = _handler;
    }

    public void OnBindEventUp(Action<GameObject> _handler)
    {
        m_onUp = _handler;
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (m_onClick != null)
        {
            m_onClick(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (m_onUp != null)
        {
            m_onUp(gameObject);
        }
    }
}
