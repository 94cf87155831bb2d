// Stand-in for the Torque X engine: a component told when its object spawns.
namespace GarageGames.Torque.T3D
{
    public interface ISpawnable
    {
        void Spawn();
    }
}
