// Stand-in for the Torque X engine: an inventory slot whose item can be equipped.
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Type is the kind of equipment ("TURRET", ...) GetEquippableItems and GetEquippedItems
    /// filter on. The slot unequips itself when its count drops to 0.
    /// </summary>
    public class EquippableItemSlot : InventoryItemSlot
    {
        private string _type = string.Empty;
        private bool _isEquipped;
        private TorqueObject _equipmentTemplate;

        public string Type
        {
            get { return _type; }
            set { _type = value ?? string.Empty; }
        }

        /// <summary>
        /// The object Equip() makes for the item (see T3DMountedEquippableItemSlot).
        /// </summary>
        public TorqueObject EquipmentTemplate
        {
            get { return _equipmentTemplate; }
            set { _equipmentTemplate = value; }
        }

        public virtual bool IsEquipped
        {
            get { return _isEquipped; }
        }

        /// <summary>
        /// Equips the item; false when the slot is empty. Equipping twice is harmless.
        /// </summary>
        public virtual bool Equip()
        {
            if (Count <= 0)
            {
                return false;
            }
            _isEquipped = true;
            return true;
        }

        public virtual void Unequip()
        {
            _isEquipped = false;
        }

        /// <summary>
        /// Uses the equipped item; false when it is not equipped.
        /// </summary>
        public virtual bool Use()
        {
            return _isEquipped;
        }

        protected override void _OnCloned()
        {
            base._OnCloned();
            _isEquipped = false;
        }

        protected override void _OnCountChanged()
        {
            base._OnCountChanged();
            if (Count == 0 && IsEquipped)
            {
                Unequip();
            }
        }
    }
}
