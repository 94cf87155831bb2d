// Stand-in for the XNA Framework 3.1: GamerServicesComponent, which runs the Xbox Live services (none here).
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
