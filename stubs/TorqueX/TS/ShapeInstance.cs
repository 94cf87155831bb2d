// Stand-in for the Torque X engine: an instance of a shape, with its animation threads; drawing only records.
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
            return new Thread();
        }

        /// <summary>
        /// Sets the sequence a thread plays, starting at position (0 to 1); nothing is posed.
        /// </summary>
        public void SetSequence(Thread thread, int sequence, float position)
        {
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

        private int _renderCount;
        private Matrix _lastWorld = Matrix.Identity;
        private int _lastWorldViewIndex;
    }
}
