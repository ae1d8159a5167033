/*
 * Lists every achievement the game can award, grouped by kingdom. Members take consecutive values
 * from 0 in declaration order.
 */
using UnityEngine;
using UnityEngine.Events;
using Objects;

namespace TimeManagerEngine
{
    /// <summary>
    /// MAX comes out as 31, equal to the number of achievements. Inserting a member anywhere except
    /// just before MAX renumbers every later one.
    /// </summary>
    public enum AchievementType
    {
        ///////// kingdom1 /////////////

        Cleaner,
        CarMechanic,
        Builder,
        BirdStorm,

        Secret,
        FirstSecret,
        SecondSecret,
        ThirdSecret,
        FourthSecret,
        FifthSecret,
        KeeperSecret,

        KeepThief,
        JetThrust,
        Overtime,
        Festival,

        ///////// kingdom2 /////////////
        Caretaker,
        Pilot,
        RedSheep,
        Architect,

        Expert01,
        Expert02,
        Expert03,

        AllTrophies,

        ///////// kingdom3 /////////////
        Scout,
        Conductor,
        Hunter,
        Plumber,

        Spy,
        Agent107,
        Pests,
        SeaWolf,
        /////////////////////////////////
        MAX
    }

}
