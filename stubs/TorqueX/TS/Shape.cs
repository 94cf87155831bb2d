// Stand-in for the Torque X engine: a loaded 3D shape (bounds and sequence names only).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.MathUtil;

namespace GarageGames.Torque.TS
{
    /// <summary>
    /// A shape: its bounds and the names of its animation sequences. No mesh is kept; a new
    /// shape is a unit box around the origin.
    /// </summary>
    public class Shape
    {
        public Shape()
        {
            Box3F bounds = new Box3F();
            bounds.Min = new Vector3(-0.5f, -0.5f, -0.5f);
            bounds.Max = new Vector3(0.5f, 0.5f, 0.5f);
            _bounds = bounds;
        }

        public Box3F Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        /// <summary>
        /// Folder of the shape file, used to find its materials.
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public int SequenceCount
        {
            get { return _sequences.Count; }
        }

        /// <summary>
        /// Index of the named sequence (case-insensitive), or -1 if the shape has none so named.
        /// </summary>
        public int FindSequence(string name)
        {
            if (name == null)
            {
                return -1;
            }
            for (int i = 0; i < _sequences.Count; i++)
            {
                if (String.Equals(_sequences[i], name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds a sequence, or returns the index of the one already so named.
        /// </summary>
        internal int _AddSequence(string name)
        {
            int index = FindSequence(name);
            if (index >= 0)
            {
                return index;
            }
            _sequences.Add(name);
            return _sequences.Count - 1;
        }

        private Box3F _bounds;
        private string _filePath;
        private List<string> _sequences = new List<string>();
    }
}
