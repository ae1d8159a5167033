/*
 * Resource popup effect holding an icon and amount text, filled by EffectResourcesGroup.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class EffectResource : EffectDefault
    {
        public GameIconView icon;
        public tk2dTextMesh value;
    }
}
