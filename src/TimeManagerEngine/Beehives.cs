/*
 * Shows a beehive building that starts broken. Init shows the destroyed sprite variant chosen by
 * additionalInfo_2 and the broken visuals. Restore swaps in the intact sprite and the restored
 * visuals, sets isRestore and shows the bees 1.5 seconds later.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Beehives : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore = false;

        public GameObject bees;
        public MeshRenderer brokenObject;
        public GameObject restoreObject;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            spriteObject.SetSprite(objectsAtlas, "beehive_" + additionalInfo_2 + "_destroy");

            if (brokenObject != null) brokenObject.enabled = true;
            if (restoreObject != null) restoreObject.SetActive(false);
        }

        public void Restore()
        {
            if (restoreObject != null) restoreObject.SetActive(true);
            if (brokenObject != null) brokenObject.enabled = false;
            spriteObject.SetSprite(objectsAtlas, "beehive_" + additionalInfo_2);
            isRestore = true;

            if (bees != null)
            {
                Schedule.Action(() => { bees.SetActive(true); }, 1.5f, true);
            }
        }
    }
}
