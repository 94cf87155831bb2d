// Stand-in for the Torque X engine: the bodies and triggers of one rigid collision manager.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.MathUtil;

namespace GarageGames.Torque.T3D.RigidCollision
{
    /// <summary>
    /// Answers sphere and ray queries over its bodies, moves them by their velocity and fires
    /// trigger enter and leave. Triggers are kept apart: queries never return them.
    /// </summary>
    public class CollisionScene
    {
        private readonly List<CollisionBody> _bodies = new List<CollisionBody>();
        private readonly List<T3DTriggerComponent> _triggers = new List<T3DTriggerComponent>();

        /// <summary>
        /// Lists the bodies whose box lies within Radius of Position; true when any was found.
        /// </summary>
        public bool QuerySphere(SphereQueryData query)
        {
            query.ResultList.Clear();
            query.Intersections.Clear();
            float radiusSquared = query.Radius * query.Radius;

            foreach (CollisionBody body in _bodies.ToArray())
            {
                Box3F box = body.WorldBox;
                Vector3 closest = Vector3.Min(Vector3.Max(query.Position, box.Min), box.Max);
                if ((closest - query.Position).LengthSquared() <= radiusSquared)
                {
                    query.ResultList.Add(body);
                    query.Intersections.Add(body.Position - query.Position);
                }
            }

            return query.ResultList.Count > 0;
        }

        /// <summary>
        /// Finds the nearest body of the query's object type (any type when it has no bits)
        /// whose box the segment crosses; true when one was found.
        /// </summary>
        public bool CastRay(RayCastQueryData query)
        {
            query.Body = null;
            query.Distance = 0.0f;

            if (query.Direction.LengthSquared() == 0.0f || query.Length < 0.0f)
            {
                return false;
            }

            Vector3 direction = Vector3.Normalize(query.Direction);
            float nearest = float.MaxValue;

            foreach (CollisionBody body in _bodies.ToArray())
            {
                if (query.ObjectType.Bits != 0 && !body.RigidComponent.Owner.TestObjectType(query.ObjectType))
                {
                    continue;
                }

                float enter;
                if (_SegmentHitsBox(query.Position, direction, query.Length, body.WorldBox, out enter) && enter < nearest)
                {
                    nearest = enter;
                    query.Body = body;
                }
            }

            if (query.Body == null)
            {
                return false;
            }

            query.Distance = nearest;
            return true;
        }

        internal void _AddBody(CollisionBody body)
        {
            if (!_bodies.Contains(body))
            {
                _bodies.Add(body);
                body.CollisionScene = this;
            }
        }

        internal void _RemoveBody(CollisionBody body)
        {
            _bodies.Remove(body);
            body.CollisionScene = null;
            foreach (T3DTriggerComponent trigger in _triggers)
            {
                trigger._Forget(body.RigidComponent);
            }
        }

        internal void _AddTrigger(T3DTriggerComponent trigger)
        {
            if (!_triggers.Contains(trigger))
            {
                _triggers.Add(trigger);
                trigger.CollisionBody.CollisionScene = this;
            }
        }

        internal void _RemoveTrigger(T3DTriggerComponent trigger)
        {
            _triggers.Remove(trigger);
            trigger.CollisionBody.CollisionScene = null;
        }

        /// <summary>
        /// Moves every body that is not immovable by its velocity times dt.
        /// </summary>
        internal void _Step(float dt)
        {
            foreach (CollisionBody body in _bodies.ToArray())
            {
                T3DRigidComponent rigid = body.RigidComponent;
                T3DSceneComponent scene = rigid.SceneGroup;
                if (rigid.Immovable || scene == null || rigid.Velocity == Vector3.Zero)
                {
                    continue;
                }
                scene.Position = scene.Position + rigid.Velocity * dt;
            }
        }

        /// <summary>
        /// Fires OnEnter for each body of a trigger's type that now overlaps its box and did not
        /// before, and OnLeave for each that did and no longer does.
        /// </summary>
        internal void _UpdateTriggers()
        {
            foreach (T3DTriggerComponent trigger in _triggers.ToArray())
            {
                Box3F triggerBox = trigger.CollisionBody.WorldBox;
                foreach (CollisionBody body in _bodies.ToArray())
                {
                    T3DRigidComponent rigid = body.RigidComponent;
                    if (rigid.Owner == null || !rigid.Owner.TestObjectType(trigger.CollidesWith))
                    {
                        continue;
                    }
                    trigger._Touch(rigid, _Overlaps(triggerBox, body.WorldBox));
                }
            }
        }

        private static bool _Overlaps(Box3F a, Box3F b)
        {
            return a.Min.X <= b.Max.X && b.Min.X <= a.Max.X
                && a.Min.Y <= b.Max.Y && b.Min.Y <= a.Max.Y
                && a.Min.Z <= b.Max.Z && b.Min.Z <= a.Max.Z;
        }

        /// <summary>
        /// Slab test of the segment start + direction * t, t in [0, length], against the box.
        /// </summary>
        private static bool _SegmentHitsBox(Vector3 start, Vector3 direction, float length, Box3F box, out float enter)
        {
            float tMin = 0.0f;
            float tMax = length;
            enter = 0.0f;

            float[] s = { start.X, start.Y, start.Z };
            float[] d = { direction.X, direction.Y, direction.Z };
            float[] lo = { box.Min.X, box.Min.Y, box.Min.Z };
            float[] hi = { box.Max.X, box.Max.Y, box.Max.Z };

            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < Epsilon.Value)
                {
                    if (s[axis] < lo[axis] || s[axis] > hi[axis])
                    {
                        return false;
                    }
                    continue;
                }

                float t1 = (lo[axis] - s[axis]) / d[axis];
                float t2 = (hi[axis] - s[axis]) / d[axis];
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }

            enter = tMin;
            return true;
        }
    }
}
