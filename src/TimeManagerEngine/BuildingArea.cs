/*
 * Sets up a building plot whose additionalInfo_1 (0 to 7) picks the building type it leads to and
 * the icon shown. The icon sprite comes from the sprite collection registered for the current
 * world. Any other value leaves objToBuild and the icon unchanged. At the end the object's own
 * mesh collider is removed and the icon gets one instead.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class BuildingArea : BaseMapObject
    {
        public tk2dBaseSprite icon;
        public ObjectType objToBuild;
        
        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            WorldSprite worldSprite = WorldSprites.Find(p => p.worldId == WorldUtils.ActualWorld);
            if (additionalInfo_1 == 0)
            {
                objToBuild = ObjectType.Obj_Quarry01;
                SpriteForWorlds("Quarry_0", worldSprite.collection);
            }
            else if (additionalInfo_1 == 1)
            {
                objToBuild = ObjectType.Obj_Mill01;
                SpriteForWorlds("Mill_0", worldSprite.collection);
            }
            else if (additionalInfo_1 == 2)
            {
                objToBuild = ObjectType.Obj_House01;
                SpriteForWorlds("symbol_builder_1", worldSprite.collection);
            }
            else if (additionalInfo_1 == 3)
            {
                objToBuild = ObjectType.Obj_Mine01;
                SpriteForWorlds("Laboratory_0", worldSprite.collection);
            }
            else if (additionalInfo_1 == 4)
            {
                objToBuild = ObjectType.Obj_WizardHouse01;
                SpriteForWorlds("house_wizard_0", worldSprite.collection);
            }
            else if (additionalInfo_1 == 5)
            {
                objToBuild = ObjectType.Obj_FiremanHouse01;
                SpriteForWorlds("house_sheperd_0", worldSprite.collection);
            }
            else if (additionalInfo_1 == 6)
            {
                objToBuild = ObjectType.Obj_Sawmill01;
                SpriteForWorlds("Sawmill_0", worldSprite.collection);
            }
            else if (additionalInfo_1 == 7)
            {
                objToBuild = ObjectType.Obj_HumoristHouse01;
                SpriteForWorlds("house_donkey_0", worldSprite.collection);
                // For this type the plot's own sprite is hidden and a child named "place", if
                // there is one, is switched off.
                spriteObject.GetComponent<Renderer>().enabled = false;
                var parentChildObject = gameObject.transform.Find("place");
                if (parentChildObject) parentChildObject.gameObject.SetActive(false);
            }

            // The collider moves from the object to the icon: any mesh collider on the object is
            // destroyed, and one is added to the icon only if it has none yet.
            var meshCollider = gameObject.GetComponent<MeshCollider>();

            if (meshCollider != null)
            {
                Destroy(meshCollider);
            }

            if(icon.gameObject.GetComponent<MeshCollider>() == null)
            {
                icon.gameObject.AddComponent<MeshCollider>();
            }
        }

        /// <summary>
        /// The collection is set first because SetSprite looks the name up in the current
        /// collection.
        /// </summary>
        private void SpriteForWorlds(string spriteName, tk2dSpriteCollectionData spriteCollection)
        {
            icon.Collection = spriteCollection;
            icon.SetSprite(spriteName);
        }
    }
}
