/*
 * Shows and hides the scene's windows by name (the window's class name or GameObject name). The windows
 * are listed in `windows`, set as Unity's Inspector would. A modal window, once shown, sits in a container
 * on the manager's stack; the top one is the current window, which ChangeWndTo hides before it shows the
 * next. A window shown as not modal is only activated and kept out of the containers. Windows show and
 * hide at once (the animate flags are taken, but the windows have no show/hide animation to play).
 */
using System.Collections.Generic;
using UnityEngine;

namespace elrorel
{
    public class wqWindowManager : MonoBehaviour
    {
        public List<wqWindowCustomClip> windows = new List<wqWindowCustomClip>();

        private readonly List<wqWindowCustomClip> containers = new List<wqWindowCustomClip>();

        public void ShowWnd(string name)
        {
            ShowWnd(name, true, false, true);
        }

        /// Shows the named window; with hideCurrent the current window is hidden first. A modal window
        /// becomes the current one; a window that is already shown only comes to the top.
        public void ShowWnd(string name, bool animate, bool hideCurrent, bool modal)
        {
            wqWindowCustomClip wnd = FindWnd(name);
            if (wnd == null)
            {
                return;
            }

            wqWindowCustomClip current = CurrentWnd();
            if (hideCurrent && current != null && current != wnd)
            {
                HideWnd(current, animate, false);
            }
            Show(wnd, modal);
        }

        public void ChangeWndTo(string name)
        {
            ChangeWndTo(name, true, true, true);
        }

        /// Hides the current window and shows the named one in its place.
        public void ChangeWndTo(string name, bool animateHide, bool animateShow, bool modal)
        {
            wqWindowCustomClip wnd = FindWnd(name);
            if (wnd == null)
            {
                return;
            }

            wqWindowCustomClip current = CurrentWnd();
            if (current != null && current != wnd)
            {
                HideWnd(current, animateHide, false);
            }
            Show(wnd, modal);
        }

        public void HideWnd(string name)
        {
            wqWindowCustomClip wnd = FindWnd(name);
            if (wnd != null)
            {
                HideWnd(wnd);
            }
        }

        public void HideWnd(wqWindowCustomClip wnd)
        {
            HideWnd(wnd, true, false);
        }

        /// Hides the window and takes it off the stack; with destroy the window is destroyed and
        /// forgotten as well. Hiding a window that is not shown does nothing more.
        public void HideWnd(wqWindowCustomClip wnd, bool animate, bool destroy)
        {
            if (wnd == null)
            {
                return;
            }
            containers.Remove(wnd);
            if (wnd.gameObject.activeSelf)
            {
                wnd.Hide();
            }
            if (destroy)
            {
                windows.Remove(wnd);
                Destroy(wnd.gameObject);
            }
        }

        public void HideAll()
        {
            HideAll(true);
        }

        /// Hides every shown window: the stack from the top down, then the windows shown as not modal.
        public void HideAll(bool animate)
        {
            for (wqWindowCustomClip wnd = CurrentWnd(); wnd != null; wnd = CurrentWnd())
            {
                HideWnd(wnd, animate, false);
            }
            foreach (wqWindowCustomClip wnd in windows.ToArray())
            {
                if (wnd != null && wnd.gameObject.activeSelf)
                {
                    HideWnd(wnd, animate, false);
                }
            }
        }

        /// True when no modal window is shown.
        public bool isContainersEmpty()
        {
            return CurrentWnd() == null;
        }

        /// Puts a modal window on top of the stack and activates the window unless it is shown already.
        private void Show(wqWindowCustomClip wnd, bool modal)
        {
            bool shown = wnd.gameObject.activeSelf;
            containers.Remove(wnd);
            if (modal)
            {
                containers.Add(wnd);
            }
            if (!shown)
            {
                wnd.Show();
            }
        }

        /// The top shown window of the stack; windows deactivated or destroyed by others leave it.
        private wqWindowCustomClip CurrentWnd()
        {
            containers.RemoveAll(w => w == null || !w.gameObject.activeSelf);
            return containers.Count > 0 ? containers[containers.Count - 1] : null;
        }

        private wqWindowCustomClip FindWnd(string name)
        {
            foreach (wqWindowCustomClip wnd in windows)
            {
                if (wnd != null && (wnd.GetType().Name == name || wnd.gameObject.name == name))
                {
                    return wnd;
                }
            }
            Debug.LogError("wqWindowManager: no window named " + name);
            return null;
        }
    }
}
