// Stand-in for the Torque X engine: a plain sphere scene object (nothing is drawn).
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    public class T3DSphere : T3DSceneClient
    {
        private float _radius = 1.0f;

        public float Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            ((T3DSphere)obj).Radius = Radius;
        }
    }
}
