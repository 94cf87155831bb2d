// Stand-in for the XNA Framework 3.1: Keys, the keyboard keys the game binds, with XNA's values.
namespace Microsoft.Xna.Framework.Input
{
    public enum Keys
    {
        Space = 32,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        D1 = 49,
        D2 = 50,
        A = 65,
        D = 68,
        L = 76,
        O = 79,
        S = 83,
        W = 87,
        X = 88,
        OemPlus = 187,
    }
}
