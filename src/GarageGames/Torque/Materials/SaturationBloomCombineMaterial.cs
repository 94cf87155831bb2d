namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Adds the blurred bright parts back over the scene.
    /// </summary>
    public class SaturationBloomCombineMaterial : PostProcessMaterial
    {
        public SaturationBloomCombineMaterial()
        {
            EffectFilename = "SaturationBloomCombineEffect";
        }
    }
}
