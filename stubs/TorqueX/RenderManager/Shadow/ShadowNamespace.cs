// Stand-in for the Torque X engine: the shadow rendering namespace (no shadows are drawn).
namespace GarageGames.Torque.RenderManager.Shadow
{
    internal static class NamespaceMarker
    {
    }
}
