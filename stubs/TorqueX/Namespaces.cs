// Stand-in for the Torque X engine: namespaces the game imports that hold nothing it calls.
namespace GarageGames.Torque.Core.Util
{
    internal static class NamespaceMarker { }
}

namespace GarageGames.Torque.Platform
{
    internal static class NamespaceMarker { }
}

namespace GarageGames.Torque.Sim.Properties
{
    internal static class NamespaceMarker { }
}

namespace GarageGames.Torque.Sim.vehicles
{
    internal static class NamespaceMarker { }
}

namespace GarageGames.Torque.T2D
{
    internal static class NamespaceMarker { }
}

namespace GarageGames.Torque.SFX
{
    internal static class NamespaceMarker { }
}
