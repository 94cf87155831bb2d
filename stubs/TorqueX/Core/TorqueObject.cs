// Stand-in for the Torque X engine: the game object, its components and cached interfaces.
using System.Collections.Generic;

namespace GarageGames.Torque.Core
{
    public class TorqueObject
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        private TorqueComponentContainer _components;
        private TorqueFolder _folder;
        internal readonly List<CachedInterface> _cachedInterfaces = new List<CachedInterface>();

        public TorqueObject()
        {
            _components = new TorqueComponentContainer(this);
        }

        public string Name { get; set; }

        public string AutoName
        {
            get { return string.IsNullOrEmpty(Name) ? "Object" + _id : Name; }
        }

        public TorqueObjectType ObjectType { get; set; }

        public bool IsTemplate { get; set; }

        public bool IsRegistered { get; internal set; }

        public bool MarkForDelete { get; set; }

        public TorqueComponentContainer Components
        {
            get { return _components; }
        }

        /// <summary>
        /// Moves the object into a folder; an object that is not registered yet is registered.
        /// </summary>
        public TorqueFolder Folder
        {
            get { return _folder; }
            set
            {
                if (_folder == value)
                    return;
                if (_folder != null)
                    _folder.RemoveObject(this);
                _folder = value;
                if (_folder != null)
                    _folder.AddObject(this);
                if (_folder != null && !IsRegistered)
                    TorqueObjectDatabase.Instance.Register(this);
            }
        }

        internal void _SetFolder(TorqueFolder folder)
        {
            _folder = folder;
        }

        public bool TestObjectType(TorqueObjectType type)
        {
            return (ObjectType.Bits & type.Bits) != 0;
        }

        /// <summary>
        /// A copy with the same name, object type and copied components; never a template.
        /// </summary>
        public virtual object Clone()
        {
            TorqueObject copy = (TorqueObject)System.Activator.CreateInstance(GetType());
            copy.Name = Name;
            copy.ObjectType = ObjectType;
            foreach (TorqueComponent component in _components)
            {
                TorqueComponent componentCopy = (TorqueComponent)System.Activator.CreateInstance(component.GetType());
                component.CopyTo(componentCopy);
                copy.Components.AddComponent(componentCopy);
            }
            return copy;
        }

        public TorqueObject CloneT()
        {
            return (TorqueObject)Clone();
        }

        public void RegisterCachedInterface(string type, string name, TorqueComponent component, TorqueInterface iface)
        {
            if (iface != null)
                iface._Attach(component);
            _cachedInterfaces.Add(new CachedInterface(type ?? string.Empty, name ?? string.Empty, component, iface));
        }

        internal class CachedInterface
        {
            public readonly string Type;
            public readonly string Name;
            public readonly TorqueComponent Component;
            public readonly TorqueInterface Interface;

            public CachedInterface(string type, string name, TorqueComponent component, TorqueInterface iface)
            {
                Type = type;
                Name = name;
                Component = component;
                Interface = iface;
            }
        }
    }
}
