// Stand-in for the Torque X engine: an animation thread playing one sequence of a shape instance.
namespace GarageGames.Torque.TS
{
    /// <summary>
    /// Plays a sequence of a shape instance; there are no meshes to pose, so time passes unseen.
    /// </summary>
    public class Thread
    {
        public void AdvanceTime(float dt)
        {
        }
    }
}
