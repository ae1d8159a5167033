/*
 * Resource kinds, materials, worker types and coins, numbered 0 to 9. Res_MaxIndex is 10, their
 * count.
 */
namespace TimeManagerEngine
{
    public enum ResourceType
    {
        Res_Food,
        Res_Wood,
        Res_Stone,
        Res_Gem,
        Res_Worker,
        Res_Fireman,
        Res_Wizard,
        Res_Humorist,
        Res_Sheepfold,
        Res_Coins,
        Res_MaxIndex
    };
}
