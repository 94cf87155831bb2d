// The one short example: it does the host's part, the level desertPhysics, and starts the game.
namespace DesertPhysics
{
    public static class Program
    {
        public static void Main()
        {
            DesertPhysicsLevel.Register();
            StarterGame.Game.Main();
        }
    }
}
