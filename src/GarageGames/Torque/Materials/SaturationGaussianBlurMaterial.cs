namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Blurs the bright parts of the scene for the saturation bloom.
    /// </summary>
    public class SaturationGaussianBlurMaterial : PostProcessMaterial
    {
        public SaturationGaussianBlurMaterial()
        {
            EffectFilename = "SaturationGaussianBlurEffect";
        }
    }
}
