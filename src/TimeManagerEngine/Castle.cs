/*
 * Shows a castle building whose sprite stays hidden after Init, though its collider is still
 * built. Restore shows the sprite, turns on the particles and starts an endless alpha pulse.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Castle : BaseBuilding 
    {
        public GameObject m_Particles;

        [HideInInspector]
        public bool isRestore = false;

        public override void Init(ObjectType objType)
        {           
            base.Init(objType);
            spriteObject.ForceCreateCollider();
            spriteObject.GetComponent<Renderer>().enabled = false;
        }      

        public void Restore()
        {
            spriteObject.GetComponent<Renderer>().enabled = true;
            m_Particles.SetActive(true);
            StartCoroutine(CastleAnimation());
            isRestore = true;
        }

        IEnumerator CastleAnimation()
        {
            Color startColor = spriteObject.color;
            while (true)
            {
                // The alpha rises from 0 to 1 over one second of Time.time and falls back, a
                // two-second cycle. The colour keeps the RGB it had when the pulse started.
                spriteObject.color = new Color(startColor.r, startColor.g, startColor.b, Mathf.PingPong(Time.time, 1));
                yield return null;
            }
        }
    }
}
