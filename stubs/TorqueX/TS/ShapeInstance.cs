// Stand-in for the Torque X engine: an instance of a shape, with its animation threads; drawing only records.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.SceneGraph;

namespace GarageGames.Torque.TS
{
    /// <summary>
    /// One drawn copy of a shape. Render records that it drew and with which world matrix.
    /// </summary>
    public class ShapeInstance
    {
        public ShapeInstance(Shape shape, bool loadMaterials)
        {
            _shape = shape;
        }

        public Shape Shape
        {
            get { return _shape; }
        }

        public int ThreadCount
        {
            get { return _threads.Count; }
        }

        /// <summary>
        /// Number of times Render was called.
        /// </summary>
        public int RenderCount
        {
            get { return _renderCount; }
        }

        /// <summary>
        /// The world matrix of the last Render.
        /// </summary>
        public Matrix LastWorld
        {
            get { return _lastWorld; }
        }

        /// <summary>
        /// The WorldViewIndex of the last Render.
        /// </summary>
        public int LastWorldViewIndex
        {
            get { return _lastWorldViewIndex; }
        }

        public Thread AddThread()
        {
            Thread thread = new Thread();
            _threads.Add(thread);
            return thread;
        }

        /// <summary>
        /// Sets the sequence a thread plays, starting at position (0 to 1).
        /// </summary>
        public void SetSequence(Thread thread, int sequence, float position)
        {
            thread._SetSequence(sequence, position);
        }

        /// <summary>
        /// Poses the shape from its threads; there are no meshes to pose.
        /// </summary>
        public void Animate()
        {
        }

        public void Render(int detailLevel, float intraDetailLevel, Vector3 scale, SceneRenderState srs, bool[] hiddenMeshes)
        {
            _renderCount++;
            _lastWorld = srs.World.Top;
            _lastWorldViewIndex = srs.WorldViewIndex;
        }

        private Shape _shape;
        private List<Thread> _threads = new List<Thread>();
        private int _renderCount;
        private Matrix _lastWorld = Matrix.Identity;
        private int _lastWorldViewIndex;
    }
}
