/*
 * Holds the tutorial on step pauseAfterStep until a bridge is built. Reaching that step drops the
 * UI blocker and hides the current panel. The game's bridge-built event then sets a flag and
 * resumes stepping.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    public class TutorialImplementation02 : TutorialImplementation
    {
        [SerializeField]
        int pauseAfterStep;

        bool bridgeBuild;

        private void OnEnable()
        {
            wqLocalSingletonBehaviour<GameLogicManager>.Instance.event_bridge_build += OnBridgeBuiled;
        }

        private void OnDisable()
        {
            if (wqLocalSingletonBehaviour<GameLogicManager>.Inited)
                wqLocalSingletonBehaviour<GameLogicManager>.Instance.event_bridge_build -= OnBridgeBuiled;
        }

        protected override void Next()
        {
            // Once bridgeBuild is set, the same index passes straight through to base.Next.
            if (pauseAfterStep == curTutorialIndex && !bridgeBuild)
            {
                wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);
                HideCurrent();
                return;
            }
            base.Next();
        }

        private void OnBridgeBuiled()
        {
            bridgeBuild = true;
            Next();
        }
    }
}
