// Stand-in for the Torque X engine: the engine's view of a component on mounted equipment.
namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Implemented by the component on an equipment object (the game's
    /// MountedEquipmentComponent): T3DMountedEquippableItemSlot sets ItemSlot when it equips the
    /// object and calls Use() when the item is used.
    /// </summary>
    public interface IMountedEquipment
    {
        T3DMountedEquippableItemSlot ItemSlot { get; set; }

        bool Use();
    }
}
