using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;

namespace StarterGame
{
    /// <summary>
    /// A pickup. When a living player enters the owner's trigger and the game type allows it
    /// (GameType.ShouldAllowPickup), one ItemName is added to the player's inventory.
    /// </summary>
    [TorqueXmlSchemaType]
    public class GameTypeInventoryCollectibleComponent : TorqueComponent
    {
        /// <summary>
        /// The inventory slot the pickup adds to.
        /// </summary>
        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            GameTypeInventoryCollectibleComponent copy = (GameTypeInventoryCollectibleComponent)obj;
            copy.ItemName = ItemName;
        }

        protected override void _PostRegister()
        {
            base._PostRegister();

            T3DTriggerComponent trigger = Owner.Components.FindComponent<T3DTriggerComponent>();
            if (trigger != null)
            {
                trigger.OnEnter = _OnEnter;
            }
        }

        /// <summary>
        /// Gives the item to the collector's inventory. False when it has no such slot.
        /// </summary>
        protected virtual bool _Collect(TorqueObject collector, BaseInventoryComponent inventory)
        {
            return inventory.AddItem(_itemName);
        }

        /// <summary>
        /// Dead players (and bodies without an inventory) pick nothing up.
        /// </summary>
        protected virtual bool _CanCollect(TorqueObject collector)
        {
            FPSPlayerControlComponent player = collector.Components.FindComponent<FPSPlayerControlComponent>();
            return player == null || player.IsAlive;
        }

        private void _OnEnter(T3DTriggerComponent trigger, T3DRigidComponent body)
        {
            if (body == null || body.Owner == null || Owner.MarkForDelete)
            {
                return;
            }

            TorqueObject collector = body.Owner;
            BaseInventoryComponent inventory = collector.Components.FindComponent<BaseInventoryComponent>();
            if (inventory == null || string.IsNullOrEmpty(_itemName) || !_CanCollect(collector))
            {
                return;
            }

            GameType gameType = Game.Instance.GameManager != null ? Game.Instance.GameManager.GameType : null;
            if (gameType != null && !gameType.ShouldAllowPickup(collector, this))
            {
                return;
            }

            _Collect(collector, inventory);
        }

        private string _itemName = null;
    }
}
