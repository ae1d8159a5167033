/*
 * On a hall button click, casts a ray from the button to find the Hall behind it, then hides the
 * panel and unblocks the UI. It then waits for that hall's work-finished event before advancing.
 * The flag records whether the handler is attached, so OnDisable detaches it only while it still
 * is.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class TutorialImplementation10 : TutorialImplementation
    {
        Hall cachedHall;
        bool workFinishedEventAssociated;

        private void Start()
        {
            workFinishedEventAssociated = false;
        }

        private void OnDisable()
        {
            if (cachedHall != null && workFinishedEventAssociated)
            {
                workFinishedEventAssociated = false;
                cachedHall.workFinished_event -= WorkFinished_handler;
            }
        }

        private void OnHallBtn_clicked(tk2dUIItem btn)
        {
            // The ray runs 1000 units along the button's forward axis, and the first hit that
            // carries a Hall component is kept.
            RaycastHit[] hits = Physics.RaycastAll(btn.transform.position, btn.transform.forward, 1000f);
            for (int i = 0; i < hits.Length; i++)
            {
                cachedHall = hits[i].collider.GetComponent<Hall>();
                if (cachedHall != null)
                {
                    break;
                }
            }
            ObjButton_Clicked(btn);
            HideCurrent();
            workFinishedEventAssociated = true;
            cachedHall.workFinished_event += WorkFinished_handler;
            wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);
        }

        private void WorkFinished_handler()
        {
            workFinishedEventAssociated = false;
            cachedHall.workFinished_event -= WorkFinished_handler;
            Next();
        }
    }
}
