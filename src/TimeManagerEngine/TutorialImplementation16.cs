/*
 * Combines an obstacle pause with a gremlin tip. Awake takes the last tutorial entry out as the
 * gremlin tip and, in Easy mode, removes the pause step. Until the obstacle at targetPosition is
 * removed, Next halts on pauseAfterStep with the UI unblocked. The first gremlin's creation
 * appends the tip again and shows it as the next step, and OnFinish hides the arrow.
 */
using UnityEngine;
using System.Linq;

namespace TimeManagerEngine
{
    public class TutorialImplementation16 : TutorialImplementation
    {
        bool gremlinWasCreatedHandlerCalled = false;

        [SerializeField]
        private Transform arrow;

        [SerializeField]
        int pauseAfterStep = 1;

        [SerializeField]
        Vector2 targetPosition = new Vector2(-705f, 284f);
        bool obstacleRemoved;
        private GameObject gremlinTip;

        protected override void Next()
        {
            if (pauseAfterStep == curTutorialIndex && !obstacleRemoved)
            {
                wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);
                HideCurrent();
                return;
            }
            base.Next();
        }

        private void OnObstacleRemoved(Vector3 position)
        {
            // Compares truncated x and y. With the default (-705, 284), a removal at (-705.8,
            // 284.3) matches because both truncate to (-705, 284).
            if ((int)targetPosition.x == ((int)position.x) && (int)targetPosition.y == ((int)position.y))
            {
                obstacleRemoved = true;
                Next();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            
            // Taken out so that normal stepping never reaches the tip; GremlinWasCreated_handler
            // appends it back at the end of the list.
            gremlinTip = tutorials.LastOrDefault();
            tutorials.Remove(gremlinTip);

            if (Player.Instance.CurrentMode == Mode.Easy)
            {
                // In Easy mode the entry at index pauseAfterStep is dropped, which is the second
                // entry with the default 1. The pause then applies at index 0.
                tutorials.Remove(tutorials[pauseAfterStep]);
                pauseAfterStep = 0;
            }
        }

        private void OnEnable()
        {
            gremlinWasCreatedHandlerCalled = false;
            wqLocalSingletonBehaviour<GameLogicManager>.Instance.obstacleRemoved += OnObstacleRemoved;
            wqLocalSingletonBehaviour<EnemyManager>.I.gremlinWasCreated_event += GremlinWasCreated_handler;
        }

        private void OnDisable()
        {
            if (wqLocalSingletonBehaviour<GameLogicManager>.Inited)
                wqLocalSingletonBehaviour<GameLogicManager>.Instance.obstacleRemoved -= OnObstacleRemoved;
            if (wqLocalSingletonBehaviour<EnemyManager>.Inited)
                wqLocalSingletonBehaviour<EnemyManager>.I.gremlinWasCreated_event -= GremlinWasCreated_handler;
        }

        public override void Launch()
        {
            base.Launch();

            arrow.gameObject.SetActive(false);

            wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);
            
            gremlinTip.gameObject.SetActive(false);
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

            tutorials.Add(gremlinTip);

            arrow.parent = gremlin.transform;
            arrow.localPosition = new Vector3(0f, 200f, 90f);

            // The index is stepped back before Next. If it then equals pauseAfterStep and the
            // obstacle is still in place, Next halts instead of advancing.
            curTutorialIndex--;
            Next();
        }

        protected override void OnFinish()
        {
            arrow.gameObject.SetActive(false);
        }
    }
}
