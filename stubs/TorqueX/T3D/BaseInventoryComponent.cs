// Stand-in for the Torque X engine: the item slots an object holds.
using System.Collections.Generic;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Slots come from the level through AddItemSlot; a clone of the component gets a clone of
    /// each slot. Names and types match ignoring case.
    /// </summary>
    public class BaseInventoryComponent : TorqueComponent
    {
        private readonly List<InventoryItemSlot> _itemSlots = new List<InventoryItemSlot>();

        public void AddItemSlot(InventoryItemSlot slot)
        {
            slot.Container = this;
            _itemSlots.Add(slot);
        }

        public bool HasItemSlot(string name)
        {
            return Item(name) != null;
        }

        /// <summary>
        /// The slot of that name, or null.
        /// </summary>
        public InventoryItemSlot Item(string name)
        {
            foreach (InventoryItemSlot slot in _itemSlots)
            {
                if (string.Equals(slot.Name, name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return slot;
                }
            }
            return null;
        }

        /// <summary>
        /// The slot of that name as the level defined it (the same object as Item(name)).
        /// </summary>
        public InventoryItemSlot XMLItem(string name)
        {
            return Item(name);
        }

        /// <summary>
        /// One more of the named item; false without such a slot.
        /// </summary>
        public virtual bool AddItem(string name)
        {
            InventoryItemSlot slot = Item(name);
            return slot != null && slot.AddItem();
        }

        /// <summary>
        /// One fewer of the named item; false without such a slot or when it is empty.
        /// </summary>
        public virtual bool DropItem(string name)
        {
            InventoryItemSlot slot = Item(name);
            return slot != null && slot.DropItem();
        }

        /// <summary>
        /// The equipped slots of that type (all types for an empty one).
        /// </summary>
        public List<EquippableItemSlot> GetEquippedItems(string type)
        {
            List<EquippableItemSlot> list = new List<EquippableItemSlot>();
            foreach (EquippableItemSlot slot in _EquippableSlots(type))
            {
                if (slot.IsEquipped)
                {
                    list.Add(slot);
                }
            }
            return list;
        }

        /// <summary>
        /// The slots of that type (all types for an empty one) that hold at least one item.
        /// </summary>
        public List<EquippableItemSlot> GetEquippableItems(string type)
        {
            List<EquippableItemSlot> list = new List<EquippableItemSlot>();
            foreach (EquippableItemSlot slot in _EquippableSlots(type))
            {
                if (slot.Count > 0)
                {
                    list.Add(slot);
                }
            }
            return list;
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            BaseInventoryComponent copy = (BaseInventoryComponent)obj;
            foreach (InventoryItemSlot slot in _itemSlots)
            {
                copy.AddItemSlot(slot.Clone());
            }
        }

        /// <summary>
        /// Equipment goes with its holder.
        /// </summary>
        protected override void _OnUnregister()
        {
            foreach (EquippableItemSlot slot in _EquippableSlots(string.Empty))
            {
                if (slot.IsEquipped)
                {
                    slot.Unequip();
                }
            }

            base._OnUnregister();
        }

        private List<EquippableItemSlot> _EquippableSlots(string type)
        {
            List<EquippableItemSlot> list = new List<EquippableItemSlot>();
            foreach (InventoryItemSlot slot in _itemSlots)
            {
                EquippableItemSlot equippable = slot as EquippableItemSlot;
                if (equippable != null && (string.IsNullOrEmpty(type) || string.Equals(equippable.Type, type, System.StringComparison.OrdinalIgnoreCase)))
                {
                    list.Add(equippable);
                }
            }
            return list;
        }
    }
}
