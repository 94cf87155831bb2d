// Stand-in for the Torque X engine: the base of components that move an object from its moves.
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Joins the tick list when registered; subclasses override ProcessTick to act on the move
    /// (null while no controller drives the owner).
    /// </summary>
    public class T3DControlComponent : T3DSceneClient, ITickObject
    {
        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            ProcessList.Instance.AddTickCallback(owner, this);
            return true;
        }
    }
}
