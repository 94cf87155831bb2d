using System;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;

namespace StarterGame
{
    /// <summary>
    /// The player's first-person camera: at the owner's position raised to eye height, turned with
    /// the owner and pitched by the "lookHeight" float the input component keeps (0 straight
    /// down, 0.5 level, 1 straight up).
    /// </summary>
    [TorqueXmlSchemaType]
    public class FPSPlayerCameraComponent : T3DCameraComponent
    {
        /// <summary>
        /// Height of the eyes above the owner's position.
        /// </summary>
        public float EyeHeight
        {
            get { return _eyeHeight; }
            set { _eyeHeight = value; }
        }

        /// <summary>
        /// This camera always sits at the eyes, so held equipment is drawn in first person.
        /// </summary>
        public bool IsFullyFirstPerson
        {
            get { return true; }
        }

        public override Matrix Transform
        {
            get
            {
                if (SceneGroup == null)
                {
                    return Matrix.Identity;
                }

                // A look height of 0..1 spans -90..90 degrees, so the pitch turns at the same rate
                // as the heading for the same stick.
                float pitch = (_GetLookHeight() - 0.5f) * MathHelper.Pi;
                Matrix transform = Matrix.CreateRotationX(pitch) * SceneGroup.Transform;
                transform.M43 += _eyeHeight;
                return transform;
            }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            FPSPlayerCameraComponent copy = (FPSPlayerCameraComponent)obj;
            copy.EyeHeight = EyeHeight;
        }

        /// <summary>
        /// Looked up on first use, since the input component may register after this one.
        /// </summary>
        private float _GetLookHeight()
        {
            if (_lookHeight == null && Owner != null)
            {
                _lookHeight = Owner.Components.GetInterface<ValueInterface<float>>("float", "lookHeight");
            }

            return _lookHeight != null ? _lookHeight.Value : 0.5f;
        }

        private ValueInterface<float> _lookHeight = null;
        private float _eyeHeight = 1.8f;
    }
}
