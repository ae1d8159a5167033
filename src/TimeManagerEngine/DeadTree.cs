/*
 * Shows a dead tree that Restore brings back: the leaf particles play, and after 0.6 seconds the
 * sprite switches to the garden-tree variant chosen by additionalInfo_2, isRestored is set and the
 * flower overlay appears. ExecuteInEditMode makes Update run in the editor as well.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    [ExecuteInEditMode]
    public class DeadTree : BaseMapObject
    {
        public bool isRestored = false;

        public tk2dSprite sprite_flowers;
        public ParticleSystem leafParticles;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            isRestored = false;

            sprite_flowers.GetComponent<Renderer>().enabled = false;
        }

        public void Restore()
        {
            StartCoroutine(IE_Restoring());
        }

        protected override void Update()
        {
            base.Update();

            if (sprite_flowers != null)
            {
                // DontRequireReceiver means nothing is reported when no component handles
                // UpdateColors.
                sprite_flowers.SendMessage("UpdateColors", SendMessageOptions.DontRequireReceiver);
            }
        }

        IEnumerator IE_Restoring()
        {
            leafParticles.Play();
            yield return new WaitForSeconds(0.6f);
            isRestored = true;
            spriteObject.SetSprite(objectsAtlas,"garden_tress_" + additionalInfo_2);

            sprite_flowers.GetComponent<Renderer>().enabled = true;
        }
    }
}
