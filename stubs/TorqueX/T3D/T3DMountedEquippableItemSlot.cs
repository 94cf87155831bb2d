// Stand-in for the Torque X engine: a slot whose item is an object mounted on the holder.
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Equip() clones EquipmentTemplate, places it at the holder, sets ItemSlot on the clone's
    /// IMountedEquipment components and registers it. Use() calls Use() on them. Unequip()
    /// marks the clone for delete (its ItemSlot stays set, now unequipped).
    /// </summary>
    public class T3DMountedEquippableItemSlot : EquippableItemSlot
    {
        private TorqueObject _equipment;

        /// <summary>
        /// The registered equipment object while equipped, else null.
        /// </summary>
        public TorqueObject Equipment
        {
            get { return _equipment; }
        }

        public override bool Equip()
        {
            if (IsEquipped)
            {
                return true;
            }
            if (!base.Equip())
            {
                return false;
            }
            if (EquipmentTemplate == null)
            {
                return true;
            }

            TorqueObject equipment = EquipmentTemplate.CloneT();
            foreach (TorqueComponent component in equipment.Components)
            {
                IMountedEquipment mounted = component as IMountedEquipment;
                if (mounted != null)
                {
                    mounted.ItemSlot = this;
                }
            }

            if (Container != null && Container.Owner != null)
            {
                T3DSceneComponent holderScene = T3DSceneClient.FindSceneGroup(Container.Owner, string.Empty);
                T3DSceneComponent equipmentScene = T3DSceneClient.FindSceneGroup(equipment, string.Empty);
                if (holderScene != null && equipmentScene != null)
                {
                    equipmentScene.Transform = holderScene.Transform;
                }
            }

            _equipment = equipment;
            TorqueObjectDatabase.Instance.Register(equipment);
            return true;
        }

        public override void Unequip()
        {
            if (_equipment != null)
            {
                _equipment.MarkForDelete = true;
                _equipment = null;
            }
            base.Unequip();
        }

        /// <summary>
        /// Calls Use() on the equipment; true when any use succeeded.
        /// </summary>
        public override bool Use()
        {
            if (!IsEquipped || _equipment == null)
            {
                return base.Use();
            }

            bool used = false;
            foreach (TorqueComponent component in _equipment.Components)
            {
                IMountedEquipment mounted = component as IMountedEquipment;
                if (mounted != null && mounted.Use())
                {
                    used = true;
                }
            }
            return used;
        }

        protected override void _OnCloned()
        {
            base._OnCloned();
            _equipment = null;
        }
    }
}
