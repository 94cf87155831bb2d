// Stand-in for the Torque X engine: the component list of an object.
using System.Collections;
using System.Collections.Generic;

namespace GarageGames.Torque.Core
{
    public class TorqueComponentContainer : IEnumerable<TorqueComponent>
    {
        private readonly TorqueObject _owner;
        private readonly List<TorqueComponent> _components = new List<TorqueComponent>();

        public TorqueComponentContainer(TorqueObject owner)
        {
            _owner = owner;
        }

        public void AddComponent(TorqueComponent component)
        {
            _components.Add(component);
        }

        public T FindComponent<T>() where T : class
        {
            foreach (TorqueComponent component in _components)
            {
                T found = component as T;
                if (found != null)
                    return found;
            }
            return null;
        }

        public T GetInterface<T>(string type, string name) where T : TorqueInterface
        {
            List<T> list = new List<T>();
            GetInterfaceList<T>(type, name, list);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// Cached interfaces whose type and name match, then those the components add themselves.
        /// </summary>
        public void GetInterfaceList<T>(string type, string name, List<T> list) where T : TorqueInterface
        {
            PatternMatch typeMatch = new PatternMatch(type);
            PatternMatch nameMatch = new PatternMatch(name);
            foreach (TorqueObject.CachedInterface cached in _owner._cachedInterfaces)
            {
                T iface = cached.Interface as T;
                if (iface != null && typeMatch.TestMatch(cached.Type) && nameMatch.TestMatch(cached.Name))
                    list.Add(iface);
            }
            List<TorqueInterface> added = new List<TorqueInterface>();
            foreach (TorqueComponent component in _components)
                component._CollectInterfaces(typeMatch, nameMatch, added);
            foreach (TorqueInterface iface in added)
            {
                if (iface is T)
                    list.Add((T)iface);
            }
        }

        public IEnumerator<TorqueComponent> GetEnumerator()
        {
            return _components.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _components.GetEnumerator();
        }
    }
}
