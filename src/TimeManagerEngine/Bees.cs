/*
 * Shows a bees map object: Init sets its sprite from additionalInfo_2, hides its own mesh renderer
 * and places the bee visual at the object's path point with z fixed at 300, and HideBees stops the
 * bee particles.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Bees : BaseMapObject
    {
        public GameObject bees;
        public ParticleSystem beesParticles;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            spriteObject.SetSprite(objectsAtlas, "bees_" + additionalInfo_2);

            GetComponent<MeshRenderer>().enabled = false;

            Vector3 beesPos = ObjectPathPoint.PointPosition;
            beesPos.z = 300;
            bees.transform.position = beesPos;
        }

        public void HideBees()
        {
            Vector3 destPos = transform.position;
            destPos.y -= 60;
            destPos.z -= 10;

            beesParticles.Stop();
        }
    }
}
