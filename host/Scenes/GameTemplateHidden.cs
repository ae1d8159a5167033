// The GameTemplate scene's hidden objects: the template of the object a hidden-object level hides on its map.
using System.Collections.Generic;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        /// A hidden object: its sprite (one per additionalInfo_1), its click item and collider, the found animation
        /// (enabled on collecting) and the sparkle child that shows while it goes.
        static void HiddenObjects(ObjectsManager objects)
        {
            var hidden = Prefab(Add<HiddenObject>("HiddenObject"));
            Sprite("Found", hidden.transform).gameObject.SetActive(false);
            hidden.spriteObject = hidden.gameObject.AddComponent<tk2dSprite>();
            hidden.gameObject.AddComponent<MeshRenderer>();
            hidden.gameObject.AddComponent<BoxCollider>().size = new Vector3(50, 50, 10);
            hidden.uiItem = hidden.gameObject.AddComponent<tk2dUIItem>();
            hidden.objectsAtlas = new tk2dSpriteCollectionData();
            var anim = hidden.gameObject.AddComponent<Animator>();
            anim.clips.Add(new AnimationClip("found", 1f));
            anim.enabled = false;
            hidden.Set("anim", anim).Set("hiddenSprites", Enumerable.Range(0, 3)
                .Select(i => new HiddenSprite { index = i, spriteName = "hidden_object0" + (i + 1) }).ToList());
            Register(objects, hidden.gameObject, ObjectType.Obj_Hidden);
        }
    }
}
