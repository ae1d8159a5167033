/*
 * Base of the game's windows. A window is shown by activating its GameObject and hidden by
 * deactivating it; the window manager does both at once and calls the hooks around them in order:
 * OnStartShow then OnFinishShow when showing, OnStartHide when hiding.
 */
using UnityEngine;

namespace elrorel
{
    public class wqWindowCustomClip : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        /// Called right after the window has been activated, before it counts as shown.
        protected virtual void OnStartShow()
        {
        }

        /// Called once the window is shown.
        protected virtual void OnFinishShow()
        {
        }

        /// Called while the window is still active, right before it is deactivated.
        protected virtual void OnStartHide()
        {
        }

        /// Activates the window (its Awake runs on the first activation) and runs the show hooks.
        internal void Show()
        {
            gameObject.SetActive(true);
            OnStartShow();
            OnFinishShow();
        }

        /// Runs the hide hook and deactivates the window.
        internal void Hide()
        {
            OnStartHide();
            gameObject.SetActive(false);
        }
    }
}
