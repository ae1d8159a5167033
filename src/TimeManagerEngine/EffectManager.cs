/*
 * Creates effect instances from prefabs by EffectType, tracks them and destroys each one after it
 * stops playing. Start copies the inspector prefabs into prefabsList. Each CreateEffect overload
 * instantiates prefabsList[(int)type], registers its EffectBase and optionally plays it, so none
 * may run before Start has filled the list. Update sweeps the tracked list every frame, and
 * CanFinishLevel reports whether any tracked effect still blocks finishing the level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class EffectManager : wqLocalSingletonBehaviour<EffectManager>
    {
        public GameObject effectFinishLevel;
        public GameObject effectBuildingEnd;
        public GameObject effectBuildingLevelUp;
        public GameObject effectBuildingLoop;
        public GameObject effectStoneDestruction;
        public GameObject effectWoodDestruction;
        public GameObject effectWorkSpark;
        public GameObject effectFallDownResource;
        public GameObject effectFlyUpResurces;
        public GameObject effectResourceGroup;
        public GameObject effectFarmGrow;
        public GameObject effectItemFly;
        public GameObject effectSeed;
        public GameObject effectCommonMagic;
        public GameObject effectBoostAvailable;
        public GameObject effectButterflies;
        public GameObject effectFeather;
        public GameObject effectRacoon;

        /// <summary>
        /// prefabsList is indexed by EffectType value; effectsList holds every created effect until
        /// Update destroys it.
        /// </summary>
        List<GameObject> prefabsList = new List<GameObject>();
        List<EffectBase> effectsList = new List<EffectBase>();

        /// <summary>
        /// Scratch fields overwritten by each CreateEffect call; callers get the effect through the
        /// return value.
        /// </summary>
        GameObject effectObj;
        EffectBase effect;

        /// <summary>
        /// Loop counter shared by Update and CanFinishLevel.
        /// </summary>
        int i;

        void Start()
        {
            // Add order defines the index each EffectType value maps to, so it must match the
            // enum's numeric order; for example, value 11 gets effectItemFly.
            prefabsList.Add(effectFinishLevel);
            prefabsList.Add(effectBuildingEnd);
            prefabsList.Add(effectBuildingLevelUp);
            prefabsList.Add(effectBuildingLoop);
            prefabsList.Add(effectStoneDestruction);
            prefabsList.Add(effectWoodDestruction);
            prefabsList.Add(effectWorkSpark);
            prefabsList.Add(effectFallDownResource);
            prefabsList.Add(effectFlyUpResurces);
            prefabsList.Add(effectResourceGroup);
            prefabsList.Add(effectFarmGrow);
            prefabsList.Add(effectItemFly);
            prefabsList.Add(effectSeed);
            prefabsList.Add(effectCommonMagic);
            prefabsList.Add(effectBoostAvailable);
            prefabsList.Add(effectButterflies);
            prefabsList.Add(effectFeather);
            prefabsList.Add(effectRacoon);
        }

        void Update()
        {
            for (i = 0; i < effectsList.Count; i++)
            {
                // Decrementing i after RemoveAt rechecks the element that shifted into this slot,
                // so two stopped effects in a row are both removed this frame. Effects created
                // with isAutoPlay false are swept as well if IsPlaying is false.
                if (effectsList[i].IsPlaying == false)
                {
                    Destroy(effectsList[i].gameObject);
                    effectsList.RemoveAt(i);
                    i--;
                }
            }
        }

        public EffectBase CreateEffect(EffectType type, bool isAutoPlay = true)
        {
            // A type beyond the list throws here; the prefab is expected to carry an EffectBase
            // component.
            effectObj = Instantiate(prefabsList[(int)type]);
            effect = effectObj.GetComponent<EffectBase>();
            effectsList.Add(effect);

            if (isAutoPlay)
                effect.Play();

            return effect;
        }

        public EffectBase CreateEffect(EffectType type, Transform parent, bool isAutoPlay = true)
        {
            effectObj = Instantiate(prefabsList[(int)type]);
            effect = effectObj.GetComponent<EffectBase>();
            // Setting transform.parent keeps the instance's world position; a null parent leaves
            // it at the scene root.
            if (parent != null)
                effect.transform.parent = parent;
            effectsList.Add(effect);

            if (isAutoPlay)
                effect.Play();

            return effect;
        }

        public EffectBase CreateEffect(EffectType type, Vector3 worldPos, Transform parent = null, bool isAutoPlay = true)
        {
            // Spawns at worldPos with no rotation before optional parenting.
            effectObj = Instantiate(prefabsList[(int)type], worldPos, Quaternion.identity);
            effect = effectObj.GetComponent<EffectBase>();
            if (parent != null)
                effect.transform.parent = parent;
            effectsList.Add(effect);

            if (isAutoPlay)
                effect.Play();

            return effect;
        }
        
        public bool CanFinishLevel()
        {
            // An empty list gives true; any one tracked effect with IsCanFinishLevel false makes
            // the result false.
            for(i = 0; i < effectsList.Count; i++)
            {
                if (effectsList[i].IsCanFinishLevel == false)
                    return false;
            }
            return true;
        }
    }
}
