/*
 * Picks this building's sprite from devocoteSprites by matching each entry's devocoteType to
 * additionalInfo_1 after base initialisation. The first match wins, and with no match the sprite
 * set up by BaseBuilding.Init is left as it is.
 */
namespace Assets.Scripts.Objects.MapObjects {
    using System.Collections.Generic;
    using TimeManagerEngine;
    using UnityEngine;

    public class Devocote : BaseBuilding {

        [SerializeField] private GameObject pigeons;

        public List<DevocoteSpriteInfo> devocoteSprites = new List<DevocoteSpriteInfo>();
        
        public override void Init(ObjectType objType) {
            base.Init(objType);
            var spriteInfo = devocoteSprites.Find(p => p.devocoteType == this.additionalInfo_1);
            if (spriteInfo != null) {
                spriteObject.SetSprite(this.objectsAtlas, spriteInfo.spriteName);
                spriteObject.Build();
            }
        }
    }
}
