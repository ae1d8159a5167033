/*
 * Plays pooled Effect instances looked up by string id. Awake builds one pool per EffectData entry
 * and pre-creates PreCreation instances. Each Play call funnels into the rotation overload, which
 * takes an instance from the pool at the given position and rotation and plays it with an optional
 * completion callback.
 */
using System;
using System.Collections.Generic;
using Common.Pool;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Inspector entry: Id is the lookup key, PreCreation the count handed to the pool up front,
    /// and Effect the template.
    /// </summary>
    [Serializable]
    public sealed class EffectData
    {
        public string Id;
        public int PreCreation;
        public Effect Effect;
    }

    public sealed class EffectsSystem : MonoBehaviour
    {
        [SerializeField] private EffectData[] effects;

        private Dictionary<string, IPool<Effect>> effectsPools;

        /// <summary>
        /// Two entries sharing an Id make Dictionary.Add throw, so ids must be unique.
        /// </summary>
        private void Awake()
        {
            effectsPools = new Dictionary<string, IPool<Effect>>();
            for (int i = 0; i < effects.Length; i++)
            {
                var effect = effects[i];

                effectsPools.Add(effect.Id, PoolHelper.CreatePool<Effect>(effect.Effect, effect.PreCreation));
            }
        }

        public void Play(string effectId)
        {
            // Plays at the origin with no rotation and no callback.
            PlayAtPosition(effectId, Vector3.zero);
        }
        
        public void PlayAtPosition(string effectId, Vector3 position, Action onComplete = null)
        {
            PlayAtPosition(effectId, position, Quaternion.identity, onComplete);
        }
        
        public void PlayAtPosition(string effectId, Vector3 position, Quaternion rotation, Action onComplete = null)
        {
            // Null, empty or unknown ids do nothing, so no callback fires for them.
            if (string.IsNullOrEmpty(effectId)) return;
            var effect = effectsPools.ContainsKey(effectId) ? effectsPools[effectId] : null;
            if (effect == null) return;
            effect.GetItem(position, rotation).Play(onComplete);
        }
    }
}
