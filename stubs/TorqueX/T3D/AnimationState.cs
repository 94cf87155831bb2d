// Stand-in for the Torque X engine: one state of an animation state machine.
namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Execute runs every animation update while this is the current state; it returns the name
    /// of the state to move to, or null to stay.
    /// </summary>
    public class AnimationState
    {
        private string _stateName = string.Empty;

        public string StateName
        {
            get { return _stateName; }
            set { _stateName = value ?? string.Empty; }
        }

        public virtual string Execute(IFSMObject obj)
        {
            return null;
        }
    }
}
