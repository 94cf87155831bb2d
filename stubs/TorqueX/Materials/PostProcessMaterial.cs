// Stand-in for the Torque X engine: the base of materials drawn over the screen by post processors.
namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// A material a post processor draws as a screen quad. No effect is loaded: the effect file
    /// is only a name.
    /// </summary>
    public class PostProcessMaterial
    {
        public string EffectFilename
        {
            get { return _effectFilename; }
            set { _effectFilename = value; }
        }

        private string _effectFilename;
    }
}
