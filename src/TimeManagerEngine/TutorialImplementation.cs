/*
 * A level's step-by-step tutorial. The steps are the GameObjects in `tutorials` and at most one
 * of them is shown. Awake hides them all; Launch shows the first, blocks the level's input and
 * pauses the level timer; Next hides the shown step and shows the following one, and after the
 * last step it lifts the block, lets the timer run and calls OnFinish, leaving the index one past
 * the last step. A tutorial button over a map or UI object hands the click on to that object
 * through ObjButton_Clicked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    public class TutorialImplementation : MonoBehaviour
    {
        [SerializeField]
        protected List<GameObject> tutorials = new List<GameObject>();

        protected int curTutorialIndex;

        protected virtual void Awake()
        {
            curTutorialIndex = 0;
            foreach (GameObject step in tutorials)
            {
                step.SetActive(false);
            }
        }

        public virtual void Launch()
        {
            curTutorialIndex = 0;
            TimerPanel.I.PauseTimer = true;
            ShowCurrent();
        }

        protected virtual void Next()
        {
            // A tutorial the player has switched off stays subscribed to game events; it no longer
            // shows steps or blocks input.
            if (!gameObject.activeInHierarchy)
                return;
            if (curTutorialIndex >= tutorials.Count)
                return;

            HideCurrent();
            curTutorialIndex++;
            if (curTutorialIndex < tutorials.Count)
            {
                ShowCurrent();
                return;
            }

            wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);
            TimerPanel.I.PauseTimer = false;
            OnFinish();
        }

        protected virtual void OnFinish()
        {
        }

        protected void HideCurrent()
        {
            if (curTutorialIndex >= 0 && curTutorialIndex < tutorials.Count)
                tutorials[curTutorialIndex].SetActive(false);
        }

        /// <summary>
        /// Clicks the nearest clickable item under the tutorial button, skipping the tutorial's
        /// own buttons.
        /// </summary>
        protected void ObjButton_Clicked(tk2dUIItem btn)
        {
            tk2dUIItem[] ownItems = GetComponentsInChildren<tk2dUIItem>();
            tk2dUIItem target = Physics.RaycastAll(btn.transform.position, btn.transform.forward, 1000f)
                .Select(hit => hit.collider.GetComponent<tk2dUIItem>())
                .Where(item => item != null && !ownItems.Contains(item))
                .OrderBy(item => item.transform.position.z)
                .FirstOrDefault();

            if (target != null)
                target.SimulateClick();
        }

        private void ShowCurrent()
        {
            tutorials[curTutorialIndex].SetActive(true);
            wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(true);
        }
    }
}
