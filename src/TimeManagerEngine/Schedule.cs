/*
 * Runs an action once after a delay. The delay counts game time, so it stands still while the game
 * is paused; with ignoreTimeScale it counts frame time and runs on through pauses (the hall's
 * lights, the beehive's bees). The scene's ScheduleHelper keeps and ticks the waiting actions.
 */
using System;

namespace TimeManagerEngine
{
    public static class Schedule
    {
        public static void Action(Action action, float delay)
        {
            Action(action, delay, false);
        }

        public static void Action(Action action, float delay, bool ignoreTimeScale)
        {
            ScheduleHelper.I.AddTask(action, delay, ignoreTimeScale);
        }

        /// <summary>
        /// Cancels every waiting run of the action; a method group of the same object matches.
        /// </summary>
        public static void RemoveAction(Action action)
        {
            ScheduleHelper.I.RemoveTask(action);
        }
    }
}
