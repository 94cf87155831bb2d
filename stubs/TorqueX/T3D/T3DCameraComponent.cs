// Stand-in for the Torque X engine: a camera a scene view looks through.
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// By default the camera sits at its scene group's transform.
    /// </summary>
    public class T3DCameraComponent : T3DSceneClient
    {
        private int _worldViewIndex;

        /// <summary>
        /// The camera's world transform: its scene group's, or identity without one.
        /// </summary>
        public virtual Matrix Transform
        {
            get
            {
                T3DSceneComponent scene = SceneGroup;
                return scene != null ? scene.Transform : Matrix.Identity;
            }
        }

        /// <summary>
        /// The local view this camera draws into.
        /// </summary>
        public int WorldViewIndex
        {
            get { return _worldViewIndex; }
            set { _worldViewIndex = value; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            ((T3DCameraComponent)obj).WorldViewIndex = WorldViewIndex;
        }
    }
}
