// Stand-in for the Torque X engine: the collision side of a rigid component.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.MathUtil;

namespace GarageGames.Torque.T3D.RigidCollision
{
    /// <summary>
    /// The shapes of one rigid component and the collision scene it joined. Its box is the union
    /// of its shapes around the scene position, or that point when it has no shapes.
    /// </summary>
    public class CollisionBody
    {
        private readonly T3DRigidComponent _rigidComponent;
        private readonly List<CollisionBoxShape> _shapes = new List<CollisionBoxShape>();
        private CollisionScene _collisionScene;

        public CollisionBody(T3DRigidComponent rigidComponent)
        {
            _rigidComponent = rigidComponent;
        }

        public T3DRigidComponent RigidComponent
        {
            get { return _rigidComponent; }
        }

        /// <summary>
        /// The scene this body joined; null while it is not registered.
        /// </summary>
        public CollisionScene CollisionScene
        {
            get { return _collisionScene; }
            internal set { _collisionScene = value; }
        }

        public List<CollisionBoxShape> CollisionShapes
        {
            get { return _shapes; }
        }

        public void AddCollisionShape(CollisionBoxShape shape)
        {
            _shapes.Add(shape);
        }

        /// <summary>
        /// The body's scene position: its rigid component's scene group, else the origin.
        /// </summary>
        public Vector3 Position
        {
            get
            {
                T3DSceneComponent scene = _rigidComponent.SceneGroup;
                return scene != null ? scene.Position : Vector3.Zero;
            }
        }

        public Box3F WorldBox
        {
            get
            {
                Vector3 position = Position;
                Box3F box = new Box3F(position, position);
                foreach (CollisionBoxShape shape in _shapes)
                {
                    Vector3 half = shape.Size * 0.5f;
                    box.Extend(position - half);
                    box.Extend(position + half);
                }
                return box;
            }
        }
    }
}
