/*
 * A tool-using unit whose animation choice also records what kind of work it is doing, which its
 * animation events then read to pick effects and sounds. GetAnimationNameAndEnableObjects maps the
 * action and target type to a clip, shows the needed tool and sets workKind and isPit.
 * WorkerAnimationEvents reads those fields on each hit. On completion, a resource reward shows an
 * icon and sends the worker home, and the work fields are cleared. Update hides the tools while
 * game time is stopped and restores one when time resumes.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Worker : Unit
    {
        #region Animation Related
        public GameObject pick;
        public GameObject hammer;
        public GameObject axe;

        public Transform pickEffectTransform;
        public Transform hummerEffectTransform;
        public Transform axeEffectTransform;

        /// <summary>
        /// Index of the tool visible when game time stopped, or -1 for none; isReset stays true
        /// while the tools are hidden for the stop.
        /// </summary>
        private int index = -1;
        private bool isReset;

        #endregion
        /// <summary>
        /// Icon shown above a worker carrying a reward; it is hidden again when the next run
        /// starts.
        /// </summary>
        public tk2dBaseSprite ico_res;

        public bool isPit;
        /// <summary>
        /// Set during animation choice to "van", "building", "flower" or "wood", read by
        /// WorkerAnimationEvents and cleared when work completes.
        /// </summary>
        public string workKind;

        protected override void Start()
        {
            base.Start();
            pick.SetActive(false);
            hammer.SetActive(false);
            axe.SetActive(false);
            ico_res.gameObject.SetActive(false);
            // Registering the tools lets the base class hide all of them whenever a new run
            // starts.
            animationRelatedObjects.Add(pick);
            animationRelatedObjects.Add(hammer);
            animationRelatedObjects.Add(axe);
        }

        /// <summary>
        /// Only the last active tool in list order is remembered while time is stopped. Tools come
        /// back only when the scale is exactly 1, so resuming at another scale leaves them hidden.
        /// </summary>
        private void Update()
        {
            if (AppTimer.Instance.gameTimeScale == 0 && !isReset)
            {
                for (int i = 0; i < animationRelatedObjects.Count; i++)
                {
                    if (animationRelatedObjects[i].activeSelf)
                        index = i;
                }

                ResetAnimationRelatedObjects();
                isReset = true;
            }
            else if (isReset && AppTimer.Instance.gameTimeScale == 1)
            {
                if (index != -1)
                    animationRelatedObjects[index].SetActive(true);
                isReset = false;
                index = -1;
            }
        }

        public override void StartRunToWorkObject(BaseObject objTowork)
        {
            ico_res.gameObject.SetActive(false);
            base.StartRunToWorkObject(objTowork);
        }
        protected override void CallSoundAccordingToAnimation(string animName)
        {
        }

        protected override void OnWorkComplete()
        {
            // This reward is computed only to choose the sound, the icon and whether to go home;
            // the base class builds currReward itself.
            ResourcesAmount reward = GameLogicManager.Instance.GetReward(currentAction, target);
            if (target.IsResource)
            {
                if (target.IsCoin)
                {
                    AudioManager.Instance.PlaySound(AudioClipId.sound_coin_picked, 0f, 1f);
                }
                else
                {
                    AudioManager.Instance.PlaySound(AudioClipId.sound_resources_picked, 0f, 1f);
                }
            }
            if (reward.haveResources)
            {
                // Scans resource types from 0 through Res_Gem and shows the sprite named by the
                // first non-zero type in lower case. If that type is Res_Wood, the sprite name is
                // "res_wood".
                for (int i = 0; i <= (int)ResourceType.Res_Gem; i++)
                {
                    if (reward[(ResourceType)i] != 0)
                    {
                        ico_res.SetSprite(((ResourceType)i).ToString().ToLower());
                        break;
                    }
                }
                ico_res.gameObject.SetActive(true);
                needToReturnHomeAfterWork = true;
            }
            // Work on the worker's own house also ends with going home.
            if (objectHouse == target)
                needToReturnHomeAfterWork = true;
            isPit = false;
            workKind = String.Empty;
            base.OnWorkComplete();
        }

        /// <summary>
        /// Branches are tested in order: take, build or upgrade, carrying home, obstacle removal,
        /// then object work, with the base choice last. Because needToReturnHomeAfterWork is tested
        /// before removal and work, a worker carrying resources uses the Runbox clip with the pick
        /// shown.
        /// </summary>
        protected override string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
        {
            string rez = null;
            if (action == ActionType.Act_Res_Take)
            {
                rez = "Pick";
            }
            else if (action == ActionType.Act_Obj_Build || action == ActionType.Act_Obj_Upgrade)
            {
                if (target.IsBuildingPlace && target.GetComponent<BuildingArea>() != null)
                {
                    if (target.ObjectType == ObjectType.Obj_Farm01 || target.ObjectType == ObjectType.Obj_Farm02 || target.ObjectType == ObjectType.Obj_Farm03 || target.ObjectType == ObjectType.Obj_Farm04)
                    {
                        workKind = "van";
                    }
                }
                // Farm targets mark the work as "van", so the hammer branch below keeps that kind
                // instead of "building".
                if (target.ObjectType == ObjectType.Obj_Farm01 || target.ObjectType == ObjectType.Obj_Farm02 || target.ObjectType == ObjectType.Obj_Farm03 || target.ObjectType == ObjectType.Obj_Farm04)
                {
                    workKind = "van";
                }
                if(target.ObjectType == ObjectType.Obj_flower_dry_bed || target.ObjectType == ObjectType.Obj_flower_bed || target.ObjectType == ObjectType.Obj_flower_multi)
                {
                    rez = "Work";
                    workKind = "flower";
                }
                else
                {
                    hammer.SetActive(true);
                    rez = "WorkHammer";
                    if (workKind != "van")
                    {
                        workKind = "building";
                    }
                }
            }
            else if (this.needToReturnHomeAfterWork)
            {
                this.pick.SetActive(true);
                rez = "Runbox";
            }
            else if (action == ActionType.Act_Obst_Remove)
            {
                // Removal matches substrings of the lowercased type name in order, so "pit01" is
                // tested before the general "pit" case. A name containing "wood01" also sets the
                // wood kind, which enables the axe effect.
                string objType = this.target.ObjectType.ToString().ToLower();
                if (objType.Contains("wood01"))
                {
                    workKind = "wood";
                }
                if (objType.Contains("wood"))
                {
                    rez = "Work";
                }
                else if (objType.Contains("stone"))
                {
                    rez = "Work";
                }
                else if (objType.Contains("multi_stage"))
                {
                    this.pick.SetActive(true);
                    rez = "WorkHammer";
                }
                else if (objType.Contains("pit01"))
                {
                    this.isPit = true;
                    this.hammer.SetActive(true);
                    rez = "WorkHammer";
                }
                else if (objType.Contains("swamp") || objType.Contains("pit") || objType.Contains("bridge"))
                {
                    this.hammer.SetActive(true);
                    rez = "WorkHammer";
                }
                else
                {
                    rez = "Pick";
                }
            }
            else if (action == ActionType.Act_Obj_Work)
            {
                if (target.ObjectType == ObjectType.Obj_Portal01 ||
                    target.ObjectType == ObjectType.Obj_Portal02)
                {
                    rez = "WorkHammer";
                    workKind = "building";
                }
                else if (target.ObjectType == ObjectType.Obj_flower_multi ||
                    target.ObjectType == ObjectType.Obj_flower_bed)
                {
                    rez = "Work";
                    workKind = "flower";
                }
                else
                {
                    rez = "Work";
                }
            }
            // Actions not matched above fall back to the base choice.
            if (string.IsNullOrEmpty(rez))
            {
                rez = base.GetAnimationNameAndEnableObjects(action, animName);
            }
            return rez;
        }
        public void Spawn_PickEffect()
        {
            EffectManager.I.CreateEffect(EffectType.kEffect_StoneDestruction, GetEffectPosition());
        }

        public void Spawn_HummerEffect()
        {
            EffectManager.I.CreateEffect(EffectType.kEffect_WorkSpark, GetEffectPosition());
        }

        public void Spawn_AxeEffect()
        {
            EffectManager.I.CreateEffect(EffectType.kEffect_WoodDestruction, GetEffectPosition());
        }

        /// <summary>
        /// Midpoint between the worker and its target.
        /// </summary>
        Vector3 GetEffectPosition()
        {
            return target.transform.position / 2 + transform.position / 2;
        }

    }

    /// <summary>
    /// Forwards model animation events; each hit picks its sound and effect from the worker's
    /// workKind and isPit.
    /// </summary>
    public class WorkerAnimationEvents : MonoBehaviour
    {
        public Worker target;
        public void Spawn_PickEffect()
        {
            target.Spawn_PickEffect();
        }

        /// <summary>
        /// "van" plays only the mine sound. "building" plays the building sound with a third
        /// argument of 1 divided by the work speed coefficient, which gives 0.5 at a coefficient of
        /// 2. Any other kind restarts the build sound and adds a spark only for pits.
        /// </summary>
        public void Spawn_HummerEffect()
        {
            if (this.target.workKind == "van")
            {
                AudioManager.Instance.PlaySound(AudioClipId.sound_worker_mine, 0f, 1f);
                return;
            }
            else if (this.target.workKind == "building")
            {
                float volume = 1f;
                AudioManager.Instance.PlaySound(AudioClipId.city_sound_building, 0f, volume / BoostsManager.I.WorkSpeedCoeff);
            }
            else
            {
                if (this.target.isPit)
                {
                    this.target.Spawn_HummerEffect();
                }
                AudioManager.Instance.StopPlaySound(AudioClipId.sound_worker_build);
                AudioManager.Instance.PlaySound(AudioClipId.sound_worker_build, 0f, 1f);
            }
        }

        /// <summary>
        /// Flower work reuses the pick effect with the cut sound and returns. Wood work adds the
        /// axe effect, and every kind except flower plays the van sound.
        /// </summary>
        public void Spawn_AxeEffect()
        {
            if (this.target.workKind == "flower")
            {
                this.target.Spawn_PickEffect();
                AudioManager.Instance.PlaySound(AudioClipId.sound_worker_cut, 0f, 1f);
                return;
            }
            if (this.target.workKind == "wood")
            {
                this.target.Spawn_AxeEffect();
            }
            AudioManager.Instance.PlaySound(AudioClipId.sound_worker_van, 0f, 1f);
        }

        public void Spawn_TakeEffect()
        {
        }
    }
}
