/*
 * Keeps a list of distinct Timer objects and advances each of them by the game's delta time
 * whenever Tick is called.
 */
namespace VeldaRia.Makinom
{
    using System.Collections.Generic;

    public class TimersHandler
    {
        protected List<Timer> timers = new List<Timer>();
        public TimersHandler()
        {
            Clear();
        }
        public virtual void Clear()
        {
            if (timers != null && timers.Count > 0)
            {
                timers.Clear();
            }
        }
        public virtual void Add(Timer timer)
        {
            // The Contains check keeps duplicates out, so one Tick call never advances the same
            // timer twice.
            if (!timers.Contains(timer))
            {
                timers.Add(timer);
            }
        }
        public virtual void Remove(Timer timer)
        {
            if (timers.Contains(timer))
            {
                timers.Remove(timer);
            }
        }
        public virtual void Tick()
        {
            if (timers.Count > 0)
            {
                // Delta time is read once, so every timer in this pass advances by the same
                // amount.
                float dt = Maki.Game.DeltaTime;
                for (int i = 0; i < timers.Count; i++)
                {
                    timers[i].Tick(dt);
                }
            }
        }
    }
}
