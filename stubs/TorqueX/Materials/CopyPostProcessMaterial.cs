// Stand-in for the Torque X engine: the material that copies the scene, blended with the last frame.
namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Copies the scene texture to the screen; BlendAmount is how much of it is blended over
    /// what is already there (1 replaces it).
    /// </summary>
    public class CopyPostProcessMaterial : PostProcessMaterial
    {
        public CopyPostProcessMaterial()
        {
            EffectFilename = "CopyPostProcessEffect";
        }

        public float BlendAmount
        {
            get { return _blendAmount; }
            set { _blendAmount = value; }
        }

        private float _blendAmount = 1.0f;
    }
}
