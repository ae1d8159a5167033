/*
 * A building shown with the "ship_0" sprite until Restore switches to "ship_done", rebuilds the
 * collider from the new sprite and sets isRestore.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Wharf : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore;
        
        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            spriteObject.SetSprite(objectsAtlas, "ship_0");
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            spriteObject.SetSprite(objectsAtlas, "ship_done");
            spriteObject.ForceCreateCollider();
            isRestore = true;
        }
    }
}
