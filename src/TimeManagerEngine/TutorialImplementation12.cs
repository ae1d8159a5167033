/*
 * On launch, hides the arrow and tip, unblocks the UI and unpauses the timer, then waits for a
 * gremlin. The first creation blocks the UI, shows the tip and parents the arrow to that gremlin.
 * Clicking the tip advances the tutorial, and so does each gremlin-destroyed event.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class TutorialImplementation12 : TutorialImplementation
    {
        /// <summary>
        /// Set once the creation handler has unsubscribed itself, so OnDisable does not try to
        /// remove it a second time.
        /// </summary>
        bool gremlinWasCreatedHandlerCalled = false;

        [SerializeField]
        private Transform arrow;

        [SerializeField]
        private Transform tip;

        private void OnEnable()
        {
            gremlinWasCreatedHandlerCalled = false;
            wqLocalSingletonBehaviour<EnemyManager>.I.gremlinWasCreated_event += GremlinWasCreated_handler;
            // Next is bound directly, so each gremlin-destroyed event advances the tutorial
            // without checking which gremlin or which step.
            wqLocalSingletonBehaviour<EnemyManager>.I.gremlinWasDestroied_event += Next;
        }

        private void OnDisable()
        {
            if (!gremlinWasCreatedHandlerCalled && wqLocalSingletonBehaviour<EnemyManager>.Inited)
            {
                wqLocalSingletonBehaviour<EnemyManager>.I.gremlinWasCreated_event -= GremlinWasCreated_handler;
            }
            if (wqLocalSingletonBehaviour<EnemyManager>.Inited)
            {
                wqLocalSingletonBehaviour<EnemyManager>.I.gremlinWasDestroied_event -= Next;
            }
        }

        public override void Launch()
        {
            base.Launch();

            arrow.gameObject.SetActive(false);

            wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);

            tip.gameObject.SetActive(false);
            var timerPanel = Object.FindObjectOfType<TimerPanel>();
            if (timerPanel)
            {
                timerPanel.PauseTimer = false;
            }
        }

        private void GremlinWasCreated_handler(Gremlin gremlin)
        {
            gremlinWasCreatedHandlerCalled = true;
            wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(true);
            wqLocalSingletonBehaviour<EnemyManager>.I.gremlinWasCreated_event -= GremlinWasCreated_handler;

            arrow.gameObject.SetActive(true);

            tip.gameObject.SetActive(true);
            
            arrow.parent = gremlin.transform;
            // The offset is in the gremlin's local space, so the arrow moves with the gremlin.
            arrow.localPosition = new Vector3(0f, 200f, 90f);
        }

        private void OnTip_clicked(tk2dUIItem btn)
        {
            // Moving the arrow under the tip takes it out of the gremlin's hierarchy, so
            // destroying the gremlin no longer destroys the arrow with it.
            arrow.parent = tip.transform;
            ObjButton_Clicked(btn);
            Next();
        }
    }
}
