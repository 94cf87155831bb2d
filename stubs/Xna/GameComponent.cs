// Stand-in for the XNA Framework 3.1: GameComponent, a part of the game updated with it.
namespace Microsoft.Xna.Framework
{
    public class GameComponent
    {
        public GameComponent(Game game)
        {
        }

        /// <summary>
        /// Called once, by Game.Initialize or when added to a game that is already initialized.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Called every frame from Game.Update.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
        }
    }
}
