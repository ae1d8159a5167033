/*
 * Farm crop kinds, farm plot states and growing mechanics, each numbered from 0 in declaration
 * order.
 */
namespace TimeManagerEngine
{
    public enum FarmType
    {
        strawberry,
        corn,
        grapes,
        pumpkin
    };

    public enum FarmState
    {
        Destroyed,
        Dry,
        ProductionInProgress,
        ReadyToCollectHarvest
    };

    public enum FarmMechanic
    {
        Simple,
        Dry
    };
}
