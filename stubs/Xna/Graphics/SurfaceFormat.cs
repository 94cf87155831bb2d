// Stand-in for the XNA Framework 3.1: SurfaceFormat, the pixel format of a texture.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat
    {
        Color,
    }
}
