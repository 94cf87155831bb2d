// Stand-in for the Torque X engine: the inventory component of a 3D object.
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Registers "inventory" as a TorqueInterfaceWrap of BaseInventoryComponent.
    /// </summary>
    public class T3DInventoryComponent : BaseInventoryComponent
    {
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);

            owner.RegisterCachedInterface("inventory", string.Empty, this, new TorqueInterfaceWrap<BaseInventoryComponent>());
        }
    }
}
