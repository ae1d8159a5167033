/*
 * The level's three boosts. Every boost exists from Awake on (unavailable, cooling down);
 * LoadData makes the level's listed boosts available. A boost cools down in game time until it is
 * ready; UseBoost starts a ready one, which then works for its work time and cools down again.
 * While working, MovementSpeed doubles the units' run speed, WorkSpeed doubles the work speed, and
 * FreezeTime stops the level timer (TimerPanel reads isWorking).
 */
using System;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class BoostsManager : wqLocalSingletonBehaviour<BoostsManager>
    {
        public enum BoostType
        {
            FreezeTime,
            MovementSpeed,
            WorkSpeed
        }

        public class Boost
        {
            public bool isAvailable;
            public bool isReadyToUse;
            public bool isWorking;
            public float remainingWorkTime;
            public float RemainingCooldownTime { get; set; }
        }

        public static readonly Dictionary<BoostType, float> BoostCooldownTime = new Dictionary<BoostType, float>
        {
            { BoostType.FreezeTime, 60f },
            { BoostType.MovementSpeed, 60f },
            { BoostType.WorkSpeed, 60f }
        };

        public static readonly Dictionary<BoostType, float> BoostWorkTime = new Dictionary<BoostType, float>
        {
            { BoostType.FreezeTime, 10f },
            { BoostType.MovementSpeed, 15f },
            { BoostType.WorkSpeed, 15f }
        };

        private const float SpeedBoostCoeff = 2f;

        public Dictionary<BoostType, Boost> boosts;

        public event Action<BoostType> event_boostUsed;

        public float MovementSpeedCoeff
        {
            get { return boosts[BoostType.MovementSpeed].isWorking ? SpeedBoostCoeff : 1f; }
        }

        public float WorkSpeedCoeff
        {
            get { return boosts[BoostType.WorkSpeed].isWorking ? SpeedBoostCoeff : 1f; }
        }

        public override void DoAwake()
        {
            base.DoAwake();

            boosts = new Dictionary<BoostType, Boost>();
            foreach (BoostType type in Enum.GetValues(typeof(BoostType)))
            {
                boosts[type] = new Boost { RemainingCooldownTime = BoostCooldownTime[type] };
            }
        }

        /// <summary>
        /// Availability only: a cooldown that a tutorial has already shortened stays as it is.
        /// </summary>
        public void LoadData(List<int> availableBoosts)
        {
            foreach (KeyValuePair<BoostType, Boost> pair in boosts)
            {
                pair.Value.isAvailable = availableBoosts.Contains((int)pair.Key);
            }
        }

        public void UseBoost(BoostType type)
        {
            Boost boost = boosts[type];
            if (!boost.isAvailable || !boost.isReadyToUse || boost.isWorking)
                return;

            boost.isReadyToUse = false;
            boost.isWorking = true;
            boost.remainingWorkTime = BoostWorkTime[type];

            if (event_boostUsed != null)
                event_boostUsed(type);
        }

        private void Update()
        {
            float delta = AppTimer.I.gameDTime;
            foreach (KeyValuePair<BoostType, Boost> pair in boosts)
            {
                Boost boost = pair.Value;
                if (!boost.isAvailable)
                    continue;

                if (boost.isWorking)
                {
                    boost.remainingWorkTime -= delta;
                    if (boost.remainingWorkTime <= 0f)
                    {
                        boost.remainingWorkTime = 0f;
                        boost.isWorking = false;
                        boost.RemainingCooldownTime = BoostCooldownTime[pair.Key];
                    }
                }
                else if (!boost.isReadyToUse)
                {
                    boost.RemainingCooldownTime -= delta;
                    if (boost.RemainingCooldownTime <= 0f)
                    {
                        boost.RemainingCooldownTime = 0f;
                        boost.isReadyToUse = true;
                    }
                }
            }
        }
    }
}
