// Stand-in for the Torque X engine: what a ControllerComponent can control.
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.T3D
{
    public interface IControllable
    {
        /// <summary>
        /// The input map that drives this object for the player; the controller routes input to
        /// it while this object is its control object.
        /// </summary>
        InputMap GetInputMap(int playerIndex);

        void OnControlGained(int playerIndex);

        void OnControlLost();

        ControllerComponent Controller { get; set; }
    }
}
