// Plain stand-in for UniRx's schedulers (IScheduler, Scheduler.MainThread, Scheduler.MainThreadIgnoreTimeScale, Scheduler.Now,
// Scheduler.Schedule), written from the game's callers. Now is game time: a fixed epoch plus Time.time (MainThread) or
// Time.realtimeSinceStartup (MainThreadIgnoreTimeScale); an action runs on the dispatcher once that much time has passed.
using System;
using UnityEngine;

namespace UniRx
{
    public interface IScheduler
    {
        DateTimeOffset Now { get; }
        IDisposable Schedule(TimeSpan dueTime, Action action);
    }

    public static class Scheduler
    {
        static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        public static readonly IScheduler MainThread = new GameTimeScheduler(() => Time.time);
        public static readonly IScheduler MainThreadIgnoreTimeScale = new GameTimeScheduler(() => Time.realtimeSinceStartup);
        public static DateTimeOffset Now { get { return MainThread.Now; } }

        /// Runs action after dueTime; the action may reschedule itself by calling its argument with a new delay.
        public static IDisposable Schedule(this IScheduler scheduler, TimeSpan dueTime, Action<Action<TimeSpan>> action)
        {
            var serial = new SerialDisposable();
            Action<TimeSpan> next = null;
            next = due => serial.Set(scheduler.Schedule(due, () => action(next)));
            next(dueTime);
            return serial;
        }

        /// Runs action at dueTime on the scheduler's clock; the action may reschedule itself by calling its argument.
        public static IDisposable Schedule(this IScheduler scheduler, DateTimeOffset dueTime, Action<Action<DateTimeOffset>> action)
        {
            var serial = new SerialDisposable();
            Action<DateTimeOffset> next = null;
            next = due => serial.Set(scheduler.Schedule(due - scheduler.Now, () => action(next)));
            next(dueTime);
            return serial;
        }

        sealed class GameTimeScheduler : IScheduler
        {
            readonly Func<float> clock;
            public GameTimeScheduler(Func<float> clock) { this.clock = clock; }
            public DateTimeOffset Now { get { return Epoch.AddTicks((long)Math.Round(clock() * (double)TimeSpan.TicksPerSecond)); } }
            public IDisposable Schedule(TimeSpan dueTime, Action action) { return MainThreadDispatcher.Instance.Schedule(clock, dueTime.TotalSeconds, action); }
        }
    }
}
