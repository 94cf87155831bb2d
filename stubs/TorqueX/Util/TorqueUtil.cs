// Stand-in for the Torque X engine: shared scratch arrays.
using System;
using System.Collections.Generic;

namespace GarageGames.Torque.Util
{
    public static class TorqueUtil
    {
        private static readonly Dictionary<Type, Array> _scratch = new Dictionary<Type, Array>();

        /// <summary>
        /// A shared array of exactly that length; the next call may overwrite it.
        /// </summary>
        public static T[] GetScratchArray<T>(int size)
        {
            Array array;
            if (!_scratch.TryGetValue(typeof(T), out array) || array.Length != size)
            {
                array = new T[size];
                _scratch[typeof(T)] = array;
            }
            return (T[])array;
        }
    }
}
