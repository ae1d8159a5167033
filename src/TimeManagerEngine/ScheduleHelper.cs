/*
 * Keeps the actions that Schedule is waiting to run and ticks them each frame: game time
 * (AppTimer.gameDTime) for the usual ones, frame time for those that ignore the time scale. A due
 * action leaves the list before it runs, so it may schedule or cancel others, itself included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class ScheduleHelper : wqLocalSingletonBehaviour<ScheduleHelper>
    {
        private class Task
        {
            public Action action;
            public float timeLeft;
            public bool ignoreTimeScale;
        }

        private readonly List<Task> tasks = new List<Task>();

        internal void AddTask(Action action, float delay, bool ignoreTimeScale)
        {
            tasks.Add(new Task { action = action, timeLeft = delay, ignoreTimeScale = ignoreTimeScale });
        }

        internal void RemoveTask(Action action)
        {
            tasks.RemoveAll(t => t.action == action);
        }

        public void ClearTaskList()
        {
            tasks.Clear();
        }

        private void Update()
        {
            float gameDelta = AppTimer.I.gameDTime;
            foreach (Task task in tasks.ToArray())
            {
                // An action that ran earlier in this frame may have cancelled this one.
                if (!tasks.Contains(task))
                    continue;

                task.timeLeft -= task.ignoreTimeScale ? Time.deltaTime : gameDelta;
                if (task.timeLeft <= 0f)
                {
                    tasks.Remove(task);
                    task.action();
                }
            }
        }
    }
}
