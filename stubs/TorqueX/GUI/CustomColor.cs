// Stand-in for the Torque X engine: the indices of a style's colour table.
namespace GarageGames.Torque.GUI
{
    /// <summary>
    /// Indices into a style's colour arrays, such as GUITextStyle.TextColor.
    /// </summary>
    public static class CustomColor
    {
        /// <summary>
        /// The normal colour.
        /// </summary>
        public const int ColorBase = 0;

        /// <summary>
        /// Number of colour slots.
        /// </summary>
        public const int Count = 1;
    }
}
