// Stand-in for the Torque X engine: a chunk of the terrain (only its test-material switch).
namespace GarageGames.Torque.T3D.XTerrain
{
    public class TerrainChunk
    {
        /// <summary>
        /// True to draw all terrain with the test material.
        /// </summary>
        public static bool UseTestMaterial
        {
            get { return _useTestMaterial; }
            set { _useTestMaterial = value; }
        }

        private static bool _useTestMaterial;
    }
}
