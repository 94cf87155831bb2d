using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;
using GarageGames.Torque.TS;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T3D.RigidCollision;

namespace StarterGame
{
    /// <summary>
    /// One-shot blast. It pushes and damages the bodies within Radius, spawns its effect, and then
    /// marks its owner for deletion.
    /// </summary>
    class Explosion : T3DSceneClient
    {
        private bool _explodeOnRegister = true;

        /// <summary>
        /// Whether to call Explode() immediately after this component is
        /// registered.
        /// </summary>
        public bool ExplodeOnRegister
        {
            get { return _explodeOnRegister; }
            set { _explodeOnRegister = value; }
        }

        private float _radius = 10.0f;

        /// <summary>
        /// The radius of this explosion's influence.
        /// </summary>
        public float Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        private float _baseDamage = 30.0f;

        /// <summary>
        /// This explosion's base damage, without falloff applied.
        /// </summary>
        public float BaseDamage
        {
            get { return _baseDamage; }
            set { _baseDamage = value; }
        }

        private float _damageFalloff = 1.0f;

        /// <summary>
        /// The falloff rate of this explosion's damage.
        /// </summary>
        public float DamageFalloff
        {
            get { return _damageFalloff; }
            set { _damageFalloff = value; }
        }

        private float _baseForceMagnitude = 80.0f;

        /// <summary>
        /// This explosion's base force magnitude, without falloff applied.
        /// </summary>
        public float BaseForceMagnitude
        {
            get { return _baseForceMagnitude; }
            set { _baseForceMagnitude = value; }
        }

        private float _forceFalloff = 1.0f;

        /// <summary>
        /// The falloff rate of this explosion's force.
        /// </summary>
        public float ForceFalloff
        {
            get { return _forceFalloff; }
            set { _forceFalloff = value; }
        }

        private TorqueObject _damageSource;

        /// <summary>
        /// The object credited with the damage this explosion deals.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public TorqueObject DamageSource
        {
            get { return _damageSource; }
            set { _damageSource = value; }
        }

        private TorqueObject _effectTemplate;

        /// <summary>
        /// Explosion effect particle emitter game object.
        /// </summary>
        public TorqueObject EffectTemplate
        {
            get { return _effectTemplate; }
            set { _effectTemplate = value; }
        }

        private RigidCollisionManager _rigidManager;

        /// <summary>
        /// The physics manager that this game object's collision objects were
        /// registered with.
        /// </summary>
        public RigidCollisionManager RigidManager
        {
            get { return _rigidManager; }
            set { _rigidManager = value; }
        }

        /// <summary>
        /// Causes the explosion to perform it's damage and force application.
        /// </summary>
        public virtual void Explode()
        {
            // Forces and damage both use the single sphere query result. Without a RigidManager
            // neither is applied, but the effect still spawns and the owner is still deleted.
            if (_FindAffectedObjects())
            {
                _ApplyForces(_sphereData);
                _ApplyDamage(_sphereData);
            }

            _CreateExplosionEffect();

            // Self-destruct
            Owner.MarkForDelete = true;
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            Explosion expObj = (obj as Explosion);

            expObj.ExplodeOnRegister = ExplodeOnRegister;
            expObj.Radius = Radius;
            expObj.BaseDamage = BaseDamage;
            expObj.DamageFalloff = DamageFalloff;
            expObj.BaseForceMagnitude = BaseForceMagnitude;
            expObj.ForceFalloff = ForceFalloff;
            expObj.EffectTemplate = EffectTemplate;
            expObj.RigidManager = RigidManager;
            expObj.DamageSource = DamageSource;
        }

        protected override void _PostRegister()
        {
            base._PostRegister();

            if (_explodeOnRegister)
            {
                Explode();
            }
        }

        private SphereQueryData _sphereData = 
            new SphereQueryData();

        protected virtual bool _FindAffectedObjects()
        {
            if (_rigidManager == null)
            {
                return false;
            }

            _sphereData.Radius = Radius;
            _sphereData.Position = SceneGroup.Position;

            return _rigidManager.CollisionScene.QuerySphere(_sphereData);
        }

        protected virtual void _ApplyForces(SphereQueryData affected)
        {
            Vector3 impulse;
            float magnitude, mag;

            // get all objects we collided with
            for (int i = 0; i < affected.ResultList.Count; i++)
            {
                T3DRigidComponent comp = affected.ResultList[i].RigidComponent;

                // get the force vector to apply
                Vector3 dif = affected.Intersections[i];

                    // apply it
                    if (!comp.Immovable && !comp.Kinetic && comp.ResolveCollisions)
                    {
                        FPSPlayerControlComponent player = comp.Owner.Components.FindComponent<FPSPlayerControlComponent>();
                        if (player != null)
                        {
                            // Dead players receive no push.
                            if (!player.IsAlive)
                            {
                                continue;
                            }
                            // Clearing IsOnGround makes the animation FSM choose Fall for the
                            // player.
                            player.IsOnGround = false;
                        }

                        // calculate new force magnitude
                        mag = dif.Length();
                        // The force falls off linearly: base * (radius - d * falloff) / radius.
                        // With radius 10, base 80 and falloff 1, a body 5 units out gets 40 and
                        // one at the edge gets 0. A falloff above 1 gives outer bodies a negative
                        // value, which pulls them inward.
                        magnitude = _baseForceMagnitude * 
                            ((_radius - (mag * _forceFalloff)) / _radius);

                        // get new impulse; a body at the blast centre has no direction to be
                        // pushed in.
                        impulse = mag > 0.0f ? (dif / mag) : Vector3.Zero;
                        impulse *= magnitude;

                        comp.RigidBody.ApplyImpulse(
                            Vector3.Zero, impulse);
                    }
                }
            }

        protected virtual void _ApplyDamage(SphereQueryData affected)
        {
            float damage, dist;
            Vector3 pos;

            for (int i = 0; i < affected.ResultList.Count; i++)
            {
                T3DRigidComponent comp = affected.ResultList[i].RigidComponent;

                // Only bodies exposing the healthComponent interface take damage.
                TorqueInterfaceWrap<HealthComponent> healthComp = 
                    comp.Owner.Components.GetInterface<TorqueInterfaceWrap<HealthComponent>>(
                        "healthComponent", string.Empty);

                if (healthComp != null)
                {
                    pos = comp.SceneGroup.Position;
                    dist = Vector3.Distance(pos, SceneGroup.Position);
                    // Damage uses the centre-to-centre distance rather than the intersection
                    // point. Example: base 30, radius 10, distance 5 gives 15; a centre beyond the
                    // radius gives 0.
                    damage = Math.Max(0.0f, _baseDamage * ((_radius - (dist * _damageFalloff)) / _radius));
                    healthComp.Wrap.AdjustHealth(-damage, _damageSource);
                }
            }
        }

        protected virtual void _CreateExplosionEffect()
        {
            if (_effectTemplate == null)
            {
                return;
            }

            // The clone is registered first and positioned afterwards. With no template, no effect
            // is created.
            TorqueObject clone = _effectTemplate.CloneT();
            TorqueObjectDatabase.Instance.Register(clone);

            ValueInPlaceInterface<Transform3D> trans = clone.Components.GetInterface<
                ValueInPlaceInterface<Transform3D>>("transform3d",
                    string.Empty);

            if (trans != null)
            {
                trans.Value.Position = SceneGroup.Position;
            }
        }
    }
}
