/*
 * Pauses on step pauseAfterStep with the UI unblocked until an obstacle is removed, as the bridge
 * tutorial does. Only removals at one of the listed positions release the pause.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class TutorialImplementation11 : TutorialImplementation
    {
        [SerializeField]
        private List<Vector3> targetObstaclesPositions = new List<Vector3>();
        
        [SerializeField]
        int pauseAfterStep;

        bool bridgeBuild;

        private void OnEnable()
        {
            wqLocalSingletonBehaviour<GameLogicManager>.Instance.obstacleRemoved += OnObstacleRemoved;
        }

        private void OnDisable()
        {
            if (wqLocalSingletonBehaviour<GameLogicManager>.Inited)
                wqLocalSingletonBehaviour<GameLogicManager>.Instance.obstacleRemoved -= OnObstacleRemoved;
        }

        protected override void Next()
        {
            if (pauseAfterStep == curTutorialIndex && !bridgeBuild)
            {
                wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);
                HideCurrent();
                return;
            }
            base.Next();
        }

        private void OnObstacleRemoved(Vector3 position)
        {
            // Positions match on truncated x and y, and z is ignored. A target at (3.9, 2.1)
            // matches a removal at (3.2, 2.8) because both truncate to (3, 2). Truncation is
            // toward zero, so -0.5 and 0.5 both become 0.
            if (targetObstaclesPositions.Any(p => (int)p.x == (int)position.x && (int)p.y == (int)position.y))
            {
                bridgeBuild = true;
                Next();
            }
        }
    }
}
