/*
 * A stonehenge part whose sprite name comes from additionalInfo_2; for example, 2 gives
 * "stonehenge_part_2_broken". Restore plays the sparkles, switches to the "_norm" sprite, rebuilds
 * the collider and sets isRestore.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Stoneheadge : BaseBuilding
    {
        public ParticleSystem sparkleParticles;
        [HideInInspector]
        public bool isRestore;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            this.spriteObject.SetSprite(this.objectsAtlas, "stonehenge_part_" + this.additionalInfo_2.ToString() + "_broken");
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            sparkleParticles.Play();
            spriteObject.SetSprite(objectsAtlas, "stonehenge_part_" + additionalInfo_2.ToString() + "_norm");
            spriteObject.ForceCreateCollider();
            isRestore = true;
        }
    }
}
