/*
 * Base for tutorials in which step waitOnStep is finished through a hidden button. At that step,
 * Next blocks the UI and stays put. A click on the hidden button casts a ray to find a T behind
 * it, simulates its click, advances through base.Next and sets the game time scale to 1.
 */
using Objects.MapObjects;
using UnityEngine;

namespace TimeManagerEngine
{
    public abstract class TutorialImplementationHiddenButton<T> : TutorialImplementation where T : IClickableObject
    {
        [SerializeField] private Transform hiddenButton;
        [SerializeField] private int waitOnStep;

        protected override void Next()
        {
            if (waitOnStep == curTutorialIndex)
            {
                wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(true);
            }
            else
            {
                base.Next();
            }
        }

        public void OnHiddenButtonClick()
        {
            // Only the first hit carrying a T is clicked. If no T is hit, the tutorial stays on
            // the waiting step.
            foreach (var hit in Physics.RaycastAll(hiddenButton.position, hiddenButton.forward, 10000f))
            {
                T clickableObject = hit.transform.GetComponent<T>();
                if (clickableObject != null)
                {
                    clickableObject.SimulateClick();
                    base.Next();
                    wqGlobalSingletonBehaviour<AppTimer>.Instance.gameTimeScale = 1f;
                    break;
                }
            }
        }

        public void OnRepairFarm_Clicked(tk2dUIItem item)
        {
            ObjButton_Clicked(item);
            Next();
        }
    }
}
