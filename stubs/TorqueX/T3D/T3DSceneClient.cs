// Stand-in for the Torque X engine: the base of components that work on a scene component.
using GarageGames.Torque.Core;

namespace GarageGames.Torque.T3D
{
    /// <summary>
    /// A component tied to one of its owner's scene components: the one whose SceneGroup is
    /// SceneGroupName, else the first.
    /// </summary>
    public class T3DSceneClient : TorqueComponent
    {
        private string _sceneGroupName = string.Empty;
        private T3DSceneComponent _sceneGroup;

        public string SceneGroupName
        {
            get { return _sceneGroupName; }
            set
            {
                _sceneGroupName = value ?? string.Empty;
                _sceneGroup = null;
            }
        }

        /// <summary>
        /// The owner's scene component of SceneGroupName (or its first); null before the
        /// component has an owner or when the owner has none.
        /// </summary>
        public T3DSceneComponent SceneGroup
        {
            get
            {
                if (_sceneGroup == null && Owner != null)
                {
                    _sceneGroup = FindSceneGroup(Owner, _sceneGroupName);
                }
                return _sceneGroup;
            }
        }

        /// <summary>
        /// The scene component of obj whose SceneGroup is name, else its first one.
        /// </summary>
        public static T3DSceneComponent FindSceneGroup(TorqueObject obj, string name)
        {
            T3DSceneComponent first = null;
            foreach (TorqueComponent component in obj.Components)
            {
                T3DSceneComponent scene = component as T3DSceneComponent;
                if (scene == null)
                {
                    continue;
                }
                if (first == null)
                {
                    first = scene;
                }
                if (!string.IsNullOrEmpty(name) && string.Equals(scene.SceneGroup, name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return scene;
                }
            }
            return first;
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            ((T3DSceneClient)obj).SceneGroupName = SceneGroupName;
        }

        protected override void _OnUnregister()
        {
            _sceneGroup = null;
            base._OnUnregister();
        }
    }
}
