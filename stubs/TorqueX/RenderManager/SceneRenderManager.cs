// Stand-in for the Torque X engine: the render manager, which here only records the quads drawn.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Materials;

namespace GarageGames.Torque.RenderManager
{
    /// <summary>
    /// Records each screen quad drawn: nothing is rendered.
    /// </summary>
    public class SceneRenderManager
    {
        /// <summary>
        /// Materials drawn with RenderQuad since the canvas began the current frame, in order.
        /// </summary>
        public List<PostProcessMaterial> FrameQuads
        {
            get { return _frameQuads; }
        }

        /// <summary>
        /// Draws material over the screen region at position with the given size.
        /// </summary>
        public void RenderQuad(PostProcessMaterial material, Vector2 position, Vector2 size)
        {
            _frameQuads.Add(material);
        }

        internal void _BeginFrame()
        {
            _frameQuads.Clear();
        }

        private List<PostProcessMaterial> _frameQuads = new List<PostProcessMaterial>();
    }
}
