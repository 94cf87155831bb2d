using System.Collections.Generic;

using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T3D;
using GarageGames.Torque.XNA;
using GarageGames.Torque.Platform;

namespace StarterGame
{
    /// <summary>
    /// A component on an item that is controlled by a player or other client
    /// </summary>
    public class WeaponComponent : MountedEquipmentComponent
    {
        /// <summary>
        /// Limit in milliseconds between allowed attacks
        /// </summary>
        protected float _attackTimeout = 100.0f;

        public float AttackTimeout
        {
            get { return _attackTimeout; }
            set { _attackTimeout = value; }
        }

        /// <summary>
        /// Last time of attack. Used for timing rate of fire update
        /// </summary>
        private double _lastAttackTime = -1000f;

        /// <summary>
        /// Refuses when attached to an unequipped slot, then limits attacks to one per
        /// AttackTimeout; the timestamp is set before _Attack, so a failed attack still uses up the
        /// interval.
        /// </summary>
        public override bool Use()
        {
            base.Use();

            if (_itemSlot != null && _itemSlot.IsEquipped == false)
            {
                return false;
            }

            // With the defaults of -1000 and 100, the first call at any TorqueTime at or above
            // -900 passes.
            float currentTime = TorqueEngineComponent.Instance.TorqueTime;
            if ((currentTime - _lastAttackTime) >= _attackTimeout)
            {
                _lastAttackTime = currentTime;

                return _Attack();
            }

            return false;
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            WeaponComponent copy = (obj as WeaponComponent);
            copy.AttackTimeout = AttackTimeout;
        }

        /// <summary>
        /// Perform the game-specific attack behavior required by the component that
        /// we're attaching to
        /// </summary>
        /// <returns>True if we successfully attacked</returns>
        protected virtual bool _Attack()
        {
            return true;
        }
    }
}
