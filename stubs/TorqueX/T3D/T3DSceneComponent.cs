// Stand-in for the Torque X engine: the component that places an object in the 3D scene.
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Holds the object's Transform3D. Registers "sceneComponent" (named after SceneGroup) as a
    /// TorqueInterfaceWrap of itself and "transform3d" as a ValueInPlaceInterface of its transform.
    /// </summary>
    public class T3DSceneComponent : TorqueComponent
    {
        private Transform3D _transform = new Transform3D();
        private string _sceneGroup = string.Empty;
        private bool _dirtyObjectBox;

        /// <summary>
        /// The scene group name clients use to find this component.
        /// </summary>
        public string SceneGroup
        {
            get { return _sceneGroup; }
            set { _sceneGroup = value ?? string.Empty; }
        }

        public Transform3D Transform3D
        {
            get { return _transform; }
        }

        public Vector3 Position
        {
            get { return _transform.Position; }
            set { _transform.Position = value; }
        }

        public Quaternion Rotation
        {
            get { return _transform.Rotation; }
            set { _transform.Rotation = value; }
        }

        /// <summary>
        /// The world transform; setting it sets the position and rotation.
        /// </summary>
        public Matrix Transform
        {
            get { return _transform.WorldMatrix; }
            set { _transform.ObjectMatrix = value; }
        }

        /// <summary>
        /// Set when the object's bounds changed; nothing is culled, so it is only recorded.
        /// </summary>
        public bool DirtyObjectBox
        {
            get { return _dirtyObjectBox; }
            set { _dirtyObjectBox = value; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            T3DSceneComponent copy = (T3DSceneComponent)obj;
            copy.SceneGroup = SceneGroup;
            _transform.CopyTo(copy._transform);
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);

            owner.RegisterCachedInterface("sceneComponent", _sceneGroup, this, new TorqueInterfaceWrap<T3DSceneComponent>());
            owner.RegisterCachedInterface("transform3d", _sceneGroup, this, new ValueInPlaceInterface<Transform3D>(_transform));
        }
    }
}
