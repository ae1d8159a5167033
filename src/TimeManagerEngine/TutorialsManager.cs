/*
 * Picks the tutorial prefab configured for the player's current level, instantiates it under this
 * manager and launches it once the game time scale becomes 1. The lookup runs on a level start or
 * on loading a scene whose name contains "GameTemplate". The level-start subscription is dropped
 * after its first call. Turning tutorials on reloads the current scene, and turning them off hides
 * the implementation and unblocks the UI.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TimeManagerEngine
{
    public class TutorialsManager : wqLocalSingletonBehaviour<TutorialsManager>
    {
        [Serializable]
        public class ImplementationPrefabDescription
        {
            public int targetLevel;
            public GameObject targetPrefab;
            public GameObject targePrefabWithTopBanner;
        }

        /// <summary>
        /// Starts with an empty delegate so LaunchImplementation can raise the event without a null
        /// check.
        /// </summary>
        public event Action TutorialShowen = () =>
        {
        };

        [SerializeField]
        private ImplementationPrefabDescription[] implementationsPrefabsDescriptions = new ImplementationPrefabDescription[0];

        private TutorialImplementation implementation;
        private bool needToLaunchTutorial;

        /// <summary>
        /// Set when GameTimeScaled_handler is subscribed; OnDisable removes that handler only while
        /// this is set.
        /// </summary>
        private bool gameTimeEventAssociated;

        public bool NeedToLaunchTutorial
        {
            get
            {
                return needToLaunchTutorial;
            }
            set
            {
                needToLaunchTutorial = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            NeedToLaunchTutorial = false;

            wqLocalSingletonBehaviour<GameLogicManager>.I.event_levelStarted += this.LevelStarted_handler;
            SceneManager.sceneLoaded += this.OnSceneLoad;
        }

        private void OnSceneLoad(Scene scene, LoadSceneMode loadScene)
        {
            if (scene.name.Contains("GameTemplate"))
            {
                // The handler reads Player.I.RealLevel itself rather than its argument, so this
                // path and the level-start path pick the same prefab.
                LevelStarted_handler(Player.I.RealLevel);
            }
        }

        private void OnEnable()
        {
            Player.I.event_tutorial_enabled_changed += this.TutorialEnabledChanged_handler;
        }

        private void LevelStarted_handler(int targetLevel)
        {
            wqLocalSingletonBehaviour<GameLogicManager>.I.event_levelStarted -= LevelStarted_handler;

            // && binds tighter than ||, so this skips when tutorials are off, or when the level is
            // 26 and the mode is Easy.
            if (!Player.I.TutorialEnabled || Player.I.RealLevel == 26 && Player.Instance.CurrentMode == Mode.Easy)
                return;

            // Takes the first entry whose targetLevel equals the level. With no match, nothing is
            // instantiated and no time-scale subscription is made.
            var implementationDesc = implementationsPrefabsDescriptions.FirstOrDefault(x => x.targetLevel.Equals(Player.I.RealLevel));
            
            // If the prefab lacks a TutorialImplementation, GetComponent returns null and the next
            // line throws. The catch only logs the message, and the time-scale handler is never
            // subscribed.
            try
            {
                if (implementationDesc != null)
                {
                    implementation = Instantiate(implementationDesc.targetPrefab)
                        .GetComponent<TutorialImplementation>();
                    implementation.transform.parent = transform;
                    implementation.transform.localPosition = new Vector3(0, 0, -10f);

                    gameTimeEventAssociated = true;
                    wqGlobalSingletonBehaviour<AppTimer>.I.event_GameTimeScaleChanged += GameTimeScaled_handler;
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        private void TutorialEnabledChanged_handler()
        {
            if (Player.I.TutorialEnabled)
            {
                Application.LoadLevel(Application.loadedLevelName);
            }
            else
            {
                if (implementation != null)
                {
                    implementation.gameObject.SetActive(false);
                }

                wqLocalSingletonBehaviour<GameGUIManager>.I.UIBlockerSetActive(false);
            }
        }

        public override void OnDestroy()
        {
            // Calling OnDisable here also removes the subscriptions on destroy; removing a handler
            // that is not attached does nothing for C# events.
            OnDisable();
            base.OnDestroy();
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoad;
            if (wqLocalSingletonBehaviour<GameLogicManager>.Inited)
            {
                wqLocalSingletonBehaviour<GameLogicManager>.I.event_levelStarted -= LevelStarted_handler;
            }

            Player.I.event_tutorial_enabled_changed -= TutorialEnabledChanged_handler;

            if (gameTimeEventAssociated)
            {
                gameTimeEventAssociated = false;
                wqGlobalSingletonBehaviour<AppTimer>.I.event_GameTimeScaleChanged -= GameTimeScaled_handler;
            }
        }

        private void GameTimeScaled_handler(float val)
        {
            // Only a scale of exactly 1f launches. The handler then removes itself, so the launch
            // happens once.
            if (val.Equals(1f))
            {
                wqGlobalSingletonBehaviour<AppTimer>.I.event_GameTimeScaleChanged -= GameTimeScaled_handler;
                LaunchImplementation();
            }
        }

        private void LaunchImplementation()
        {
            // Checked again here, since tutorials may have been turned off after instantiation.
            if (!Player.I.TutorialEnabled)
                return;
            
            implementation.Launch();
            TutorialShowen();
        }

        public bool HasImplementationForLevel(int level)
        {
            return implementationsPrefabsDescriptions.FirstOrDefault(x => x.targetLevel.Equals(level)) != null;
        }
    }
}
