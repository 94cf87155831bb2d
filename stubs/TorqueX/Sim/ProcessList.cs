// Stand-in for the Torque X engine: the objects that tick and animate each frame.
using System.Collections.Generic;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.Sim
{
    public interface ITickObject
    {
        void ProcessTick(Move move, float dt);
        void InterpolateTick(float k);
    }

    public interface IAnimatedObject
    {
        void UpdateAnimation(float dt);
    }

    public class ProcessList
    {
        private static ProcessList _instance = new ProcessList();
        private readonly List<KeyValuePair<TorqueObject, ITickObject>> _ticks = new List<KeyValuePair<TorqueObject, ITickObject>>();
        private readonly List<KeyValuePair<TorqueObject, IAnimatedObject>> _animations = new List<KeyValuePair<TorqueObject, IAnimatedObject>>();

        public static ProcessList Instance
        {
            get { return _instance; }
        }

        internal static void Reset()
        {
            _instance = new ProcessList();
        }

        public void AddTickCallback(TorqueObject owner, ITickObject tick)
        {
            _Add(_ticks, owner, tick);
        }

        public void AddAnimationCallback(TorqueObject owner, IAnimatedObject animated)
        {
            _Add(_animations, owner, animated);
        }

        /// <summary>
        /// Ticks every registered owner's objects with the move that its controller gives it.
        /// </summary>
        internal void _Tick(System.Func<TorqueObject, Move> moveFor, float dt)
        {
            // InterpolateTick is never called in this stub, unlike Torque X, which calls it
            // between ticks.
            foreach (KeyValuePair<TorqueObject, ITickObject> entry in _Live(_ticks))
                entry.Value.ProcessTick(moveFor(entry.Key), dt);
        }

        internal void _Animate(float dt)
        {
            foreach (KeyValuePair<TorqueObject, IAnimatedObject> entry in _Live(_animations))
                entry.Value.UpdateAnimation(dt);
        }

        private static void _Add<T>(List<KeyValuePair<TorqueObject, T>> list, TorqueObject owner, T item)
        {
            foreach (KeyValuePair<TorqueObject, T> entry in list)
            {
                if (ReferenceEquals(entry.Value, item))
                    return;
            }
            list.Add(new KeyValuePair<TorqueObject, T>(owner, item));
        }

        private static List<KeyValuePair<TorqueObject, T>> _Live<T>(List<KeyValuePair<TorqueObject, T>> list)
        {
            list.RemoveAll(entry => entry.Key != null && !entry.Key.IsRegistered);
            return new List<KeyValuePair<TorqueObject, T>>(list);
        }
    }
}
