using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T3D.RigidCollision;

namespace StarterGame
{
    /// <summary>
    /// A weapon whose shot is a ray from its holder along the holder's facing; on the first body
    /// of TargetType within Range it sets off a clone of ExplosionTemplate, credited to the holder.
    /// </summary>
    public class RayCastWeaponComponent : WeaponComponent
    {
        private TorqueObject _explosionTemplate;

        /// <summary>
        /// Template holding a scene component and an Explosion that goes off when registered.
        /// </summary>
        public TorqueObject ExplosionTemplate
        {
            get { return _explosionTemplate; }
            set { _explosionTemplate = value; }
        }

        private string _targetType = string.Empty;

        /// <summary>
        /// Name of the object type the shot hits.
        /// </summary>
        public string TargetType
        {
            get { return _targetType; }
            set { _targetType = value; }
        }

        private float _range = 100.0f;

        /// <summary>
        /// Length of the shot's ray.
        /// </summary>
        public float Range
        {
            get { return _range; }
            set { _range = value; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            RayCastWeaponComponent copy = (obj as RayCastWeaponComponent);
            copy.ExplosionTemplate = ExplosionTemplate;
            copy.TargetType = TargetType;
            copy.Range = Range;
        }

        /// <summary>
        /// Casts the shot; the round is spent whether it hits or not.
        /// </summary>
        protected override bool _Attack()
        {
            TorqueObject holder = _itemSlot.Container.Owner;
            T3DRigidComponent rigidComponent = holder.Components.FindComponent<T3DRigidComponent>();

            RayCastQueryData query = new RayCastQueryData();
            Matrix transform = rigidComponent.SceneGroup.Transform;

            query.Position = rigidComponent.SceneGroup.Position;
            query.Direction = MatrixUtil.MatrixGetRow(1, ref transform);
            query.Length = _range;
            query.ObjectType = TorqueObjectDatabase.Instance.GetObjectType(_targetType);

            if (rigidComponent.CollisionBody.CollisionScene.CastRay(query) == true)
            {
                TorqueObject explosion = (TorqueObject)_explosionTemplate.Clone();
                explosion.Components.FindComponent<T3DSceneComponent>().Position = query.Position + query.Direction * query.Distance;
                explosion.Components.FindComponent<Explosion>().DamageSource = holder;
                TorqueObjectDatabase.Instance.Register(explosion);
            }

            return true;
        }
    }
}
