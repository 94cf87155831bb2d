// Stand-in for the XNA Framework 3.1: PlayerIndex, the four local players (one a gamepad).
namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
    }
}
