// Stand-in for the Torque X engine: a named count of one kind of item in an inventory.
using System;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// The level makes slots and adds them with BaseInventoryComponent.AddItemSlot, which sets
    /// Container. A cloned inventory gets Clone() of each slot (same runtime type, fields copied,
    /// then _OnCloned()).
    /// </summary>
    public class InventoryItemSlot
    {
        private string _name = string.Empty;
        private int _count;
        private TorqueObject _droppedObjectTemplate;
        private BaseInventoryComponent _container;

        public string Name
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        /// <summary>
        /// How many the inventory holds; never below 0. Setting it is ForceCount.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set { ForceCount(value); }
        }

        /// <summary>
        /// Cloned and placed at the inventory's owner by DropAll; null drops nothing.
        /// </summary>
        public TorqueObject DroppedObjectTemplate
        {
            get { return _droppedObjectTemplate; }
            set { _droppedObjectTemplate = value; }
        }

        /// <summary>
        /// The inventory component holding this slot.
        /// </summary>
        public BaseInventoryComponent Container
        {
            get { return _container; }
            internal set { _container = value; }
        }

        public virtual void ForceCount(int count)
        {
            _count = Math.Max(0, count);
            _OnCountChanged();
        }

        /// <summary>
        /// One more; always true.
        /// </summary>
        public virtual bool AddItem()
        {
            ForceCount(_count + 1);
            return true;
        }

        /// <summary>
        /// One fewer; false when the slot is already empty.
        /// </summary>
        public virtual bool DropItem()
        {
            if (_count <= 0)
            {
                return false;
            }
            ForceCount(_count - 1);
            return true;
        }

        /// <summary>
        /// Empties the slot. When it held anything and DroppedObjectTemplate is set, a clone is
        /// placed at the inventory owner's scene position, registered, and handed to _OnDropped.
        /// </summary>
        public virtual void DropAll()
        {
            bool held = _count > 0;
            ForceCount(0);

            if (!held || _droppedObjectTemplate == null || _container == null || _container.Owner == null)
            {
                return;
            }

            TorqueObject dropped = _droppedObjectTemplate.CloneT();
            T3DSceneComponent ownerScene = T3DSceneClient.FindSceneGroup(_container.Owner, string.Empty);
            T3DSceneComponent droppedScene = T3DSceneClient.FindSceneGroup(dropped, string.Empty);
            if (ownerScene != null && droppedScene != null)
            {
                droppedScene.Position = ownerScene.Position;
            }
            TorqueObjectDatabase.Instance.Register(dropped);

            _OnDropped(dropped);
        }

        /// <summary>
        /// A new slot of the same runtime type with the same fields, not in any inventory.
        /// </summary>
        public virtual InventoryItemSlot Clone()
        {
            InventoryItemSlot copy = (InventoryItemSlot)MemberwiseClone();
            copy._container = null;
            copy._OnCloned();
            return copy;
        }

        /// <summary>
        /// Called on a fresh clone; resets what must not be shared with the original.
        /// </summary>
        protected virtual void _OnCloned()
        {
        }

        /// <summary>
        /// Called after Count changed.
        /// </summary>
        protected virtual void _OnCountChanged()
        {
        }

        /// <summary>
        /// Called by DropAll with the registered clone of DroppedObjectTemplate.
        /// </summary>
        protected virtual void _OnDropped(TorqueObject dropped)
        {
        }
    }
}
