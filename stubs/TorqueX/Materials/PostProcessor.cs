// Stand-in for the Torque X engine: a post processor run over a scene view or the whole screen.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.Materials
{
    /// <summary>
    /// Draws its Material over the rendered scene. The canvas calls Setup once when the
    /// processor becomes active, Run every frame, and Cleanup when it is replaced or removed.
    /// </summary>
    public class PostProcessor
    {
        public PostProcessMaterial Material
        {
            get { return _material; }
            set { _material = value; }
        }

        /// <summary>
        /// Prepares the processor for a target of the given size.
        /// </summary>
        public virtual void Setup(int width, int height)
        {
        }

        /// <summary>
        /// Releases what Setup made.
        /// </summary>
        public virtual void Cleanup()
        {
        }

        /// <summary>
        /// Draws Material over the region at position with the given size.
        /// </summary>
        public virtual void Run(Texture texture, Vector2 position, Vector2 size)
        {
            if (_material != null)
            {
                RenderManager.SceneRenderer.RenderManager.RenderQuad(_material, position, size);
            }
        }

        private PostProcessMaterial _material;
    }
}
