// Stand-in for the Torque X engine: a place in the level where objects of a spawn set appear.
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// The level adds one to a registered object with a scene component; T3DSpawnComponent.Spawn
    /// puts objects of the same SpawnSet at that scene component's position and rotation.
    /// </summary>
    public class T3DSpawnPointComponent : T3DSceneClient
    {
        private string _spawnSet = string.Empty;
        private int _useCount;

        public string SpawnSet
        {
            get { return _spawnSet; }
            set { _spawnSet = value ?? string.Empty; }
        }

        /// <summary>
        /// How many objects spawned here.
        /// </summary>
        public int UseCount
        {
            get { return _useCount; }
        }

        internal void _Used()
        {
            _useCount++;
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            ((T3DSpawnPointComponent)obj).SpawnSet = SpawnSet;
        }
    }
}
