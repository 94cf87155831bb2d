// Stand-in for the Torque X engine: the marker interface of a full-screen GUI.
namespace GarageGames.Torque.GUI
{
    /// <summary>
    /// Marks a control that is meant to be a whole screen (the canvas content).
    /// </summary>
    public interface IGUIScreen
    {
    }
}
