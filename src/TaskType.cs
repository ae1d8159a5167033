/*
 * Task kinds that the task panel tests TaskManager.taskType entries against. ty_none is 0, the
 * value TaskManager keeps in an unused task slot. The others are kept apart from every
 * TimeManagerEngine.TaskType value that a level can store, so none of them is mistaken for a
 * level task.
 */
public static class TaskType
{
    public const int ty_none = 0;
    public const int BuildShops = 101;
    public const int BuildHouses = 102;
    public const int BuildFarms = 103;
    public const int BuildMills = 104;
    public const int BuildWeaponShops = 105;
    public const int ReachLevel = 106;
    public const int BuildTemples = 107;
    public const int EarnDevocote = 108;
    public const int SendMissionsInMonastery = 109;
    public const int WaitOnFarm = 110;
    public const int ProcessResourcesWithEnergy = 111;
}
