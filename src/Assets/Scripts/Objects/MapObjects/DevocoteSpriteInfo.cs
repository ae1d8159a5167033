/*
 * One entry of a devocote's sprite list: the devocote type (matched against the object's
 * additionalInfo_1) and the name of the sprite drawn for it.
 */
namespace Assets.Scripts.Objects.MapObjects {
    using System;

    [Serializable]
    public class DevocoteSpriteInfo {
        public int devocoteType;
        public string spriteName;
    }
}
