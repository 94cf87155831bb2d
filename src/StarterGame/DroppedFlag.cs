using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;
using GarageGames.Torque.XNA;

namespace StarterGame
{
    /// <summary>
    /// A flag lying where its carrier dropped it. An enemy of its stand's team picks it up and
    /// carries it on; the stand's own team returning it is handled by CTFGameType.
    /// </summary>
    [TorqueXmlSchemaType]
    public class DroppedFlag : GameTypeInventoryCollectibleComponent
    {
        public DroppedFlag()
        {
            ItemName = "CTFFlag";
        }

        /// <summary>
        /// The stand the flag belongs to; set by FlagItemSLot when dropped.
        /// </summary>
        [TorqueCloneIgnore]
        public FlagStand FlagStand
        {
            get { return _flagStand; }
            set { _flagStand = value; }
        }

        /// <summary>
        /// The player who dropped it, who cannot take it back in its first second (it lands right
        /// on them).
        /// </summary>
        [TorqueCloneIgnore]
        internal TorqueObject Dropper
        {
            get { return _dropper; }
            set { _dropper = value; }
        }

        protected override void _PostRegister()
        {
            base._PostRegister();

            _dropTime = TorqueEngineComponent.Instance.TorqueTime;
        }

        protected override bool _CanCollect(TorqueObject collector)
        {
            if (collector == _dropper && TorqueEngineComponent.Instance.TorqueTime - _dropTime < _pickupDelay)
            {
                return false;
            }

            return base._CanCollect(collector);
        }

        protected override bool _Collect(TorqueObject collector, BaseInventoryComponent inventory)
        {
            if (_flagStand == null || !base._Collect(collector, inventory))
            {
                return false;
            }

            FlagItemSLot.TakeFlag(collector, inventory, _flagStand);
            _flagStand = null;
            Owner.MarkForDelete = true;
            return true;
        }

        private const float _pickupDelay = 1000.0f;
        private FlagStand _flagStand = null;
        private TorqueObject _dropper = null;
        private float _dropTime = 0.0f;
    }
}
