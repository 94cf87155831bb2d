// Stand-in for the Torque X engine: puts its object at a spawn point of its spawn set.
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// Spawn() moves the owner to the least used registered T3DSpawnPointComponent whose
    /// SpawnSet matches (the first one on a tie; the owner stays put when there is none), stops
    /// its rigid body and calls Spawn() on each of the owner's ISpawnable components.
    /// </summary>
    public class T3DSpawnComponent : T3DSceneClient
    {
        private string _spawnSet = string.Empty;

        public string SpawnSet
        {
            get { return _spawnSet; }
            set { _spawnSet = value ?? string.Empty; }
        }

        public void Spawn()
        {
            if (Owner == null)
            {
                return;
            }

            T3DSpawnPointComponent point = _FindSpawnPoint();
            T3DSceneComponent scene = SceneGroup;
            if (point != null && point.SceneGroup != null && scene != null)
            {
                scene.Position = point.SceneGroup.Position;
                scene.Rotation = point.SceneGroup.Rotation;
                point._Used();
            }

            T3DRigidComponent rigid = Owner.Components.FindComponent<T3DRigidComponent>();
            if (rigid != null)
            {
                rigid.Velocity = Vector3.Zero;
            }

            foreach (TorqueComponent component in Owner.Components)
            {
                ISpawnable spawnable = component as ISpawnable;
                if (spawnable != null)
                {
                    spawnable.Spawn();
                }
            }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            ((T3DSpawnComponent)obj).SpawnSet = SpawnSet;
        }

        private T3DSpawnPointComponent _FindSpawnPoint()
        {
            T3DSpawnPointComponent best = null;
            foreach (TorqueObject obj in TorqueObjectDatabase.Instance.Objects)
            {
                if (obj.IsTemplate)
                {
                    continue;
                }
                foreach (TorqueComponent component in obj.Components)
                {
                    T3DSpawnPointComponent point = component as T3DSpawnPointComponent;
                    if (point != null && string.Equals(point.SpawnSet, _spawnSet, System.StringComparison.OrdinalIgnoreCase)
                        && (best == null || point.UseCount < best.UseCount))
                    {
                        best = point;
                    }
                }
            }
            return best;
        }
    }
}
