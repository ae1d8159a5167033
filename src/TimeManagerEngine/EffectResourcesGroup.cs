/*
 * Spawns one resource popup per positive amount in a ResourcesAmount, half a second apart, then
 * ends itself. Each popup is a separate effect of the given type created through EffectManager.
 * Its prefab must carry EffectResource, and EffectManager tracks each popup on its own.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class EffectResourcesGroup : EffectBase
    {
        public void Play(ResourcesAmount res, Vector3 objPos, EffectType type)
        {
            Play();
            StartCoroutine(EI_LoadingEffect(res, objPos, type));
        }

        IEnumerator EI_LoadingEffect(ResourcesAmount res, Vector3 objPos, EffectType type)
        {
            EffectBase resobj;
            EffectResource res_effect;
            Vector3 pos;

            // Walks resource indices 0 to Res_MaxIndex - 1; three positive amounts take 1.5 s
            // before Stop.
            for(int i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
            {
                if (res[i] > 0)
                {
                    resobj = EffectManager.I.CreateEffect(type);
                    res_effect = resobj.gameObject.GetComponent<EffectResource>();
                    res_effect.icon.SetIcon((ResourceType)i);

                    res_effect.value.text = res[i].ToString();
                    // FallDownResource shows a loss, so an amount of 5 becomes "-5".
                    if (type == EffectType.kEffect_FallDownResource)
                        res_effect.value.text = "-" + res[i].ToString();

                    res_effect.value.Commit();
                    
                    // Keeps the popup's own z, so only x and y come from objPos.
                    pos = objPos;
                    pos.z = resobj.transform.position.z;
                    resobj.transform.position = pos;

                    yield return new WaitForSeconds(0.5f);
                }
            }

            Stop();
        }
    }
}
