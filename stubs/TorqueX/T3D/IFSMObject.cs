// Stand-in for the Torque X engine: an object a finite state machine runs on.
namespace GarageGames.Torque.T3D
{
    public interface IFSMObject
    {
    }
}
