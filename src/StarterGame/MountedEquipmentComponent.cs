using System.Collections.Generic;

using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T3D;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.XNA;
using GarageGames.Torque.TS;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.SceneGraph;

namespace StarterGame
{
    /// <summary>
    /// Implements a _component that is mounted to other stationary or moveable components
    /// </summary>
    public class MountedEquipmentComponent : TorqueComponent, IMountedEquipment
    {
        /// <summary>
        /// Reference to item slot this is attached to
        /// </summary>
        protected T3DMountedEquippableItemSlot _itemSlot;

        /// <summary>
        /// Not cloned; the slot sets it when the item is mounted.
        /// </summary>
        [TorqueCloneIgnore]
        public T3DMountedEquippableItemSlot ItemSlot
        {
            get { return _itemSlot; }
            set { _itemSlot = value; }
        }

        /// <summary>
        /// Attach node which the equippable item should be mounted to
        /// </summary>
        protected string _attachNode = string.Empty;

        public string AttachNode
        {
            get { return _attachNode; }
            set
            {
                // A null name becomes an empty string so the name is never null.
                if (value == _attachNode)
                {
                    return;
                }
                else if (value == null)
                {
                    _attachNode = string.Empty;
                    return;
                }

                _attachNode = value;
            }
        }

        /// <summary>
        /// Scene group that the equippable item should be mounted to
        /// </summary>
        protected string _sceneGroupName = string.Empty;

        public string SceneGroupName
        {
            get { return _sceneGroupName; }
            set
            {
                if (value == null)
                {
                    _sceneGroupName = string.Empty;
                    return;
                }

                _sceneGroupName = value;
            }
        }

        /// <summary>
        /// The scene group that the equipment component is mounted to
        /// </summary>
        protected T3DSceneComponent _sceneGroup = null;

        public T3DSceneComponent SceneGroup
        {
            get { return _sceneGroup; }
        }

        /// <summary>
        /// Base behavior implementation to `use` this equipment
        /// </summary>
        public virtual bool Use()
        {
            return true;
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            MountedEquipmentComponent copy = (obj as MountedEquipmentComponent);
            copy.AttachNode = AttachNode;
            copy.SceneGroupName = SceneGroupName;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            // Looks up the scene group by name at registration; throws if no matching
            // sceneComponent interface exists.
            TorqueInterfaceWrap<T3DSceneComponent> sceneInterface = base.Owner.Components.GetInterface<TorqueInterfaceWrap<T3DSceneComponent>>("sceneComponent", _sceneGroupName);
            _sceneGroup = sceneInterface.Wrap;

            return true;
        }
    }
}
