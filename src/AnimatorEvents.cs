/*
 * Exposes four public methods, each invoking one UnityEvent assigned in the Inspector. This lets
 * the start and end of a panel's opening and closing fire actions on other objects.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimatorEvents : MonoBehaviour
{
    [SerializeField] private UnityEvent m_OnStartOpen;
    [SerializeField] private UnityEvent m_OnEndOpen;
    [SerializeField] private UnityEvent m_OnStartClose;
    [SerializeField] private UnityEvent m_OnEndClose;

    public void PanelStartOpenEvent()
    {
        m_OnStartOpen.Invoke();
    }

    public void PanelEndOpenEvent()
    {
        m_OnEndOpen.Invoke();
    }

    public void PanelStartCloseEvent()
    {
        m_OnStartClose.Invoke();
    }

    public void PanelEndCloseEvent()
    {
        m_OnEndClose.Invoke();
    }
}
