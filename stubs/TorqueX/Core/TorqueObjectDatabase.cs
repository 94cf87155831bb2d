// Stand-in for the Torque X engine: the registry of live objects, names and object types.
using System.Collections.Generic;
using GarageGames.Torque.GameUtil;

namespace GarageGames.Torque.Core
{
    public class TorqueObjectDatabase
    {
        private static TorqueObjectDatabase _instance = new TorqueObjectDatabase();
        private readonly List<TorqueObject> _objects = new List<TorqueObject>();
        private readonly Dictionary<string, TorqueObjectType> _objectTypes = new Dictionary<string, TorqueObjectType>();

        public static TorqueObjectDatabase Instance
        {
            get { return _instance; }
        }

        internal static void Reset()
        {
            _instance = new TorqueObjectDatabase();
        }

        public IEnumerable<TorqueObject> Objects
        {
            get { return _objects.ToArray(); }
        }

        /// <summary>
        /// A template is only named; any other object gets its components registered.
        /// </summary>
        public bool Register(TorqueObject obj)
        {
            if (obj.IsRegistered)
                return true;
            obj.IsRegistered = true;
            _objects.Add(obj);
            SceneLoader._Track(obj);
            if (obj.IsTemplate)
                return true;
            List<TorqueComponent> components = new List<TorqueComponent>(obj.Components);
            foreach (TorqueComponent component in components)
                component._Register(obj);
            foreach (TorqueComponent component in components)
                component._AfterRegister();
            return true;
        }

        public void Unregister(TorqueObject obj)
        {
            if (!obj.IsRegistered)
                return;
            obj.IsRegistered = false;
            _objects.Remove(obj);
            if (!obj.IsTemplate)
            {
                foreach (TorqueComponent component in obj.Components)
                    component._Unregister();
            }
            obj._cachedInterfaces.Clear();
            if (obj.Folder != null)
                obj.Folder.RemoveObject(obj);
            TorqueFolder folder = obj as TorqueFolder;
            if (folder != null)
            {
                foreach (TorqueObject child in folder.Children.ToArray())
                    Unregister(child);
            }
        }

        /// <summary>
        /// The most recently registered object of that name and type.
        /// </summary>
        public T FindObject<T>(string name) where T : class
        {
            for (int i = _objects.Count - 1; i >= 0; i--)
            {
                if (_objects[i].Name == name && _objects[i] is T)
                    return _objects[i] as T;
            }
            return null;
        }

        public TorqueObjectType GetObjectType(string name)
        {
            TorqueObjectType type;
            if (!_objectTypes.TryGetValue(name, out type))
            {
                type = new TorqueObjectType(1UL << _objectTypes.Count);
                _objectTypes[name] = type;
            }
            return type;
        }

        internal void _DeleteMarked()
        {
            foreach (TorqueObject obj in _objects.ToArray())
            {
                if (obj.MarkForDelete)
                    Unregister(obj);
            }
        }
    }
}
