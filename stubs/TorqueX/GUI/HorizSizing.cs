// Stand-in for the Torque X engine: how a control sizes horizontally with its parent.
namespace GarageGames.Torque.GUI
{
    public enum HorizSizing
    {
        Center,
        Relative,
    }
}
