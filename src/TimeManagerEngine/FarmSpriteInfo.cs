/*
 * Serializable set of sprite names for each farm state (destroyed, dry, normal, harvest), tagged
 * with its farm type.
 */
using System;

namespace TimeManagerEngine
{
    [Serializable]
    public class FarmSpriteInfo
    {
        public string destroyedSpriteName;
        public string drySpritrName;
        public string normalSpriteName;
        public string harvestSpriteName;
        public FarmType type;
    }
}
