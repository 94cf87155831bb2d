// Stand-in for the Torque X engine: the graphics device wrapper.
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.GFX
{
    /// <summary>
    /// Holds the XNA graphics device the engine draws with.
    /// </summary>
    public class GFXDevice
    {
        public static GFXDevice Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The XNA device; a new one is made on first use unless the engine sets its own.
        /// </summary>
        public GraphicsDevice Device
        {
            get
            {
                if (_device == null)
                {
                    _device = new GraphicsDevice();
                }
                return _device;
            }
            set { _device = value; }
        }

        private static GFXDevice _instance = new GFXDevice();
        private GraphicsDevice _device;
    }
}
