// Stand-in for the Torque X engine: how a control sizes vertically with its parent.
namespace GarageGames.Torque.GUI
{
    public enum VertSizing
    {
        Center,
        Relative,
    }
}
