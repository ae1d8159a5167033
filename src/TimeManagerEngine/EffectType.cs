/*
 * Identifies each visual particle effect by an integer. kEffect_LevelFinish is 0, and the rest
 * count up from 1 to kEffect_Racoon at 17.
 */
namespace TimeManagerEngine
{
    /// <summary>
    /// kEffect_BuildingEnd's explicit 1 equals its implicit value, so it only pins the number if
    /// the entry before it moves.
    /// </summary>
    public enum EffectType
    {
        //NON FINISHED PARTICLES
        kEffect_LevelFinish,

        //FINISHED PARTICLES
        kEffect_BuildingEnd = 1,
        kEffect_BuildingLevelUp,
        kEffect_BuildingLoop,
        kEffect_StoneDestruction,
        kEffect_WoodDestruction,
        kEffect_WorkSpark,
        kEffect_FallDownResource,
        kEffect_FlyUpResurces,
        kEffect_ResourceGroup,
        kEffect_FarmGrow,
        kEffect_ItemFly,
        kEffect_Seed,
        kEffect_CommonMagic,
        kEffect_BoostAvailable,
        kEffect_Butterflies,
        kEffect_Feather,
        kEffect_Racoon
    }

}
