// Stand-in for the XNA Framework 3.1: MessageBoxIcon, the icon of a Guide message box.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Alert = 3,
    }
}
