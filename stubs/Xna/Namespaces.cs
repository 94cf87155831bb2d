// Stand-in for the XNA Framework 3.1: the Content, Net and Storage namespaces, which the game imports but does not use.
namespace Microsoft.Xna.Framework.Content
{
    internal class ContentPlaceholder
    {
    }
}

namespace Microsoft.Xna.Framework.Net
{
    internal class NetPlaceholder
    {
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    internal class StoragePlaceholder
    {
    }
}
