/*
 * Produces one item at a time. Update starts playAnim whenever there is no current product, no
 * production running and game time is moving. playAnim counts down the production time, then
 * OnProductionFinished launches a fly effect. When that effect finishes, OnItemFlyFinish creates
 * the product as a child, registers it in ObjectsManager and clears isProductionAnimationPlaying.
 * The product field and that flag together gate the next cycle. An assigned humorist doubles
 * production progress once all workers have arrived and sets the product's RewardMultiplier to 2.
 * The destroyed flag set by DeInit keeps a pending item from appearing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class ProductionBuilding : BaseBuilding
    {
        private Vector3 workPanelOffset = new Vector3(0f, -25f, 0f);
        private Vector3 workPanelPosition = Vector3.zero;
        public BaseObject product;
        public WorkPanel WorkPanel;
        public ResourceType product_type;
        public GameObject m_HumoristIcon;
        public GameObject m_ActiveHumoristIcon;
        public bool isProductionAnimationPlaying = false;
        private Humorist m_CurrentHumorist = null;
        private float timeLeft;

        public event Action productCreated_event;

        /// <summary>
        /// The setter keeps the active-humorist icon in step with whether a humorist is assigned.
        /// </summary>
        public Humorist CurrentHumorist
        {
            get
            {
                return this.m_CurrentHumorist;
            }
            set
            {
                this.m_CurrentHumorist = value;
                if (this.m_ActiveHumoristIcon)
                    this.m_ActiveHumoristIcon.SetActive(this.m_CurrentHumorist != null);
            }
        }

        /// <summary>
        /// 2 while a humorist is assigned, 1 otherwise. playAnim multiplies progress by this value
        /// only after all workers have arrived.
        /// </summary>
        public float HumoristBoostScale
        {
            get
            {
                if (!(this.CurrentHumorist == null))
                    return 2f;
                return 1f;
            }
        }

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            this.isProductionAnimationPlaying = false;
        }

        private bool destroyed = false;

        public override bool DeInit(bool destroy = false, float destroyDelay = 0)
        {
            // Set before the base DeInit so that a finish or fly callback arriving later spawns
            // nothing.
            this.destroyed = true;
            return base.DeInit(destroy, destroyDelay);
        }

        /// <summary>
        /// The panel is created on first show at the building's position. If the building's x is
        /// more than a third of Screen.width from zero, the panel is pushed 180 toward the centre,
        /// then moved 25 down. For example, with a width of 960 the threshold is 320, and a
        /// building at x 400 gets its panel at x 220, y -25. Later shows reuse the stored position.
        /// The timer is shown only while production runs with at least 0.1 left.
        /// </summary>
        protected override void ShowPanel()
        {
            base.ShowPanel();
            if (this.WorkPanel == null)
            {
                this.workPanelPosition = this.transform.position;
                if (this.transform.position.x > Screen.width / 3)
                    this.workPanelPosition.x -= 180f;
                if (this.transform.position.x < -Screen.width / 3)
                    this.workPanelPosition.x += 180f;
                this.workPanelPosition += this.workPanelOffset;
                this.WorkPanel = UnityEngine.Object.Instantiate<GameObject>(ActionPanelsManager.I.workPanel, this.workPanelPosition, Quaternion.identity).GetComponent<WorkPanel>();
            }
            else
                this.WorkPanel.transform.position = this.workPanelPosition;
            if (!this.isProductionAnimationPlaying || this.timeLeft < 0.1f)
                return;
            this.WorkPanel.Show(this.timeLeft);
        }

        protected override void HidePanel()
        {
            base.HidePanel();
            this.WorkPanel.Hide();
        }

        private void Main()
        {
            if (!this.m_HumoristIcon)
                return;
            // The humorist icon shows when a humorist house exists or is being built and the
            // available action is not an upgrade.
            this.m_HumoristIcon.SetActive(GameLogicManager.I.GetAvailableAction(this, true) != ActionType.Act_Obj_Upgrade && this.HumoristExists());
        }

        protected override void Update()
        {
            // Update checks every frame, but playAnim sets isProductionAnimationPlaying before its
            // first yield. Because StartCoroutine runs it up to that point at once, only one
            // production coroutine starts.
            base.Update();
            if (!this.ShouldProduce())
                return;
            this.StartCoroutine(this.playAnim());
        }

        protected virtual bool ShouldProduce()
        {
            if (this.product == null && !this.isProductionAnimationPlaying)
                return AppTimer.Instance.gameTimeScale > 0f;
            return false;
        }

        protected virtual IEnumerator playAnim()
        {
            this.isProductionAnimationPlaying = true;
            int time = this.GetProductionTime();
            // A production time of 0 falls back to 12. With a humorist and all workers arrived,
            // progress runs at double speed, so a time of 12 finishes after 6 game seconds. Before
            // the workers arrive, progress runs at normal speed.
            if (time == 0)
                time = 12;
            if (this.workAnim != null)
                this.workAnim.Play();
            this.timeLeft = time;
            float passedTime = 0.0f;
            while (passedTime < time)
            {
                if (!this.IsAllWorkersArrived)
                    passedTime += AppTimer.I.gameDTime;
                else
                    passedTime += AppTimer.I.gameDTime * this.HumoristBoostScale;

                this.timeLeft = time - passedTime;
                yield return true;
                // Restarts the work animation whenever none of its cycle parts is still playing.
                if (this.workAnim != null && !this.workAnim.cycleParts.Any(a => a.isPlaying))
                    this.workAnim.Play();
            }
            this.OnProductionFinished();
            this.timeLeft = 0.0f;
        }

        protected virtual int GetProductionTime()
        {
            return ObjectsDataManager.I.GetProductionTime(this.ObjectType);
        }

        [ContextMenu("PRODUCE")]
        protected virtual void OnProductionFinished()
        {
            if (this.workAnim != null)
                this.workAnim.StopImmediately();
            ObjectType resType = this.GetResType();
            AudioManager.I.PlaySound(this.GetAudioClipId(), 0.0f, 1f);
            Vector3 endPosition;
            // A non-zero spawnPoint is used relative to the building. Otherwise a random work
            // point's visual position is used. z is then lowered by 20.
            if (!Mathf.Approximately(this.spawnPoint.x, 0f) || !Mathf.Approximately(this.spawnPoint.y, 0f) || !Mathf.Approximately(this.spawnPoint.z, 0f))
                endPosition = this.transform.position + this.spawnPoint;
            else
                endPosition = this.workPoints.RandomElement<WorkPoint>().visualPoint.position;
            endPosition.z -= 20f;
            // After DeInit, no effect is created and productCreated_event is not raised.
            if (this.destroyed)
                return;
            EffectItemFly effectItemFly = EffectManager.I.CreateEffect(EffectType.kEffect_ItemFly, endPosition, null, false).gameObject.GetComponent<EffectItemFly>();
            effectItemFly.OnFinishEffect += () => this.OnItemFlyFinish(resType);
            effectItemFly.Play(this.transform.position, endPosition, resType);
            if (this.productCreated_event != null)
                this.productCreated_event();
        }

        protected virtual ObjectType GetResType()
        {
            // Maps ResourceType to ObjectType by member name. Enum.Parse throws ArgumentException
            // if ObjectType has no member with that name.
            return (ObjectType)Enum.Parse(typeof(ObjectType), this.product_type.ToString());
        }

        /// <summary>
        /// The position is chosen the same way as in OnProductionFinished, but a fresh random work
        /// point may differ from the one the effect flew to. Altars spawn at the building itself,
        /// and z is lowered by 9.5. isProductionAnimationPlaying is cleared last, and because
        /// product is now set, ShouldProduce stays false until product becomes null again.
        /// </summary>
        protected virtual void OnItemFlyFinish(ObjectType type)
        {
            if (destroyed) return;

            ObjectType objType = type;
            GameObject prefab = ObjectsManager.I.GetPrefab(objType);
            Vector3 position;
            if (!Mathf.Approximately(spawnPoint.x, 0f) || !Mathf.Approximately(spawnPoint.y, 0f) || !Mathf.Approximately(spawnPoint.z, 0f))
                position = transform.position + spawnPoint;
            else
                position = workPoints.RandomElement<WorkPoint>().visualPoint.position;
            if (IsAltar)
                position = transform.position;
            position.z -= 9.5f;
            GameObject instance = UnityEngine.Object.Instantiate<GameObject>(prefab, position, Quaternion.identity);
            instance.transform.parent = transform;
            product = instance.GetComponent<BaseObject>();
            product.ObjectID = Mathf.Abs(instance.GetHashCode());
            product.ObjectPathPoint = ObjectPathPoint;
            product.Init(objType);
            if (m_CurrentHumorist != null)
                product.RewardMultiplier = 2;
            (product as Obstacle).creator = ObjectType;
            ObjectsManager.I.objectsList.Add(product);
            isProductionAnimationPlaying = false;
        }

        protected virtual AudioClipId GetAudioClipId()
        {
            switch (this.product_type)
            {
                case ResourceType.Res_Food:
                    return AudioClipId.sound_produce_food;
                case ResourceType.Res_Wood:
                    return AudioClipId.sound_produce_wood;
                case ResourceType.Res_Stone:
                    return AudioClipId.sound_produce_stone;
                // Gems and coins share the crystal sound.
                case ResourceType.Res_Gem:
                    return AudioClipId.sound_produce_crystal;
                case ResourceType.Res_Coins:
                    return AudioClipId.sound_produce_crystal;
                default:
                    return AudioClipId.music_main_menu;
            }
        }

        /// <summary>
        /// Searches every House and BuildingArea in the scene on each call.
        /// </summary>
        private bool HumoristExists()
        {
            foreach (House house in UnityEngine.Object.FindObjectsOfType<House>())
            {
                if (house.workerType == ResourceType.Res_Humorist)
                    return true;
            }
            foreach (BuildingArea buildingArea in UnityEngine.Object.FindObjectsOfType<BuildingArea>())
            {
                if (buildingArea.objToBuild == ObjectType.Obj_HumoristHouse01)
                    return true;
            }
            return false;
        }
    }
}
