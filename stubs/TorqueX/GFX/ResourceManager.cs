// Stand-in for the Torque X engine: the manager that makes graphics resources.
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.GFX
{
    /// <summary>
    /// Makes render targets on the GFXDevice and counts those not yet invalidated.
    /// </summary>
    public class ResourceManager
    {
        public static ResourceManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Number of resources made and not yet invalidated.
        /// </summary>
        public int LiveCount
        {
            get { return _liveCount; }
        }

        public Resource<RenderTarget2D> CreateRenderTarget2D(int width, int height, int numberLevels, SurfaceFormat format)
        {
            RenderTarget2D target = new RenderTarget2D(GFXDevice.Instance.Device, width, height, numberLevels, format);
            _liveCount++;
            return new Resource<RenderTarget2D>(target, this);
        }

        internal void _Released()
        {
            _liveCount--;
        }

        private static ResourceManager _instance = new ResourceManager();
        private int _liveCount;
    }
}
