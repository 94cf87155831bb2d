using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;

namespace StarterGame
{
    /// <summary>
    /// The view of a player manning a turret: behind and above the barrel, following the
    /// turret's "matrix"/"AimTransform" interface.
    /// </summary>
    [TorqueXmlSchemaType]
    public class TurretCameraComponent : T3DCameraComponent
    {
        /// <summary>
        /// Where the camera sits in the aim's own frame (Y forward, Z up).
        /// </summary>
        public Vector3 Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public override Matrix Transform
        {
            get
            {
                Matrix aim = _GetAimTransform();
                return Matrix.CreateTranslation(_offset) * aim;
            }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            TurretCameraComponent copy = (TurretCameraComponent)obj;
            copy.Offset = Offset;
        }

        /// <summary>
        /// The turret hands out its current matrix on each query; without one the scene transform
        /// is used.
        /// </summary>
        private Matrix _GetAimTransform()
        {
            if (Owner != null)
            {
                _aimList.Clear();
                Owner.Components.GetInterfaceList<ValueInterface<Matrix>>("matrix", "AimTransform", _aimList);
                foreach (ValueInterface<Matrix> aim in _aimList)
                {
                    if (aim != null)
                    {
                        return aim.Value;
                    }
                }
            }

            return SceneGroup != null ? SceneGroup.Transform : Matrix.Identity;
        }

        private List<ValueInterface<Matrix>> _aimList = new List<ValueInterface<Matrix>>();
        private Vector3 _offset = new Vector3(0.0f, -3.0f, 1.5f);
    }
}
