// Stand-in for the Torque X engine: events scheduled on a clock.
using System;
using System.Collections.Generic;

namespace GarageGames.Torque.Sim
{
    public class ScheduledEventArguments : EventArgs
    {
        public object DataToSend;
    }

    public class EventSchedule
    {
        private readonly List<ScheduledEvent> _events = new List<ScheduledEvent>();
        private float _time;

        public void Schedule(int milliseconds, EventHandler<ScheduledEventArguments> handler, object data)
        {
            _events.Add(new ScheduledEvent { Due = _time + milliseconds, Handler = handler, Data = data });
        }

        /// <summary>
        /// Moves the clock on and fires the events that are due, earliest first.
        /// </summary>
        internal void _Advance(float milliseconds)
        {
            _time += milliseconds;
            while (true)
            {
                ScheduledEvent next = null;
                foreach (ScheduledEvent e in _events)
                {
                    if (e.Due <= _time && (next == null || e.Due < next.Due))
                        next = e;
                }
                if (next == null)
                    return;
                _events.Remove(next);
                next.Handler(this, new ScheduledEventArguments { DataToSend = next.Data });
            }
        }

        private class ScheduledEvent
        {
            public float Due;
            public EventHandler<ScheduledEventArguments> Handler;
            public object Data;
        }
    }
}
