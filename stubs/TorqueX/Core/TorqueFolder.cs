// Stand-in for the Torque X engine: an object that holds other objects (GUI controls are folders).
using System.Collections.Generic;

namespace GarageGames.Torque.Core
{
    public class TorqueFolder : TorqueObject
    {
        private readonly List<TorqueObject> _children = new List<TorqueObject>();

        public List<TorqueObject> Children
        {
            get { return _children; }
        }

        public int GetNumObjects()
        {
            return _children.Count;
        }

        public TorqueObject GetObject(int index)
        {
            return _children[index];
        }

        public virtual void AddObject(TorqueObject obj)
        {
            if (!_children.Contains(obj))
                _children.Add(obj);
            obj._SetFolder(this);
        }

        public virtual void RemoveObject(TorqueObject obj)
        {
            _children.Remove(obj);
            if (obj.Folder == this)
                obj._SetFolder(null);
        }

        /// <summary>
        /// The first child of that name, searching the children's children too when recursive.
        /// </summary>
        public TorqueObject FindObject(string name, bool recursive)
        {
            foreach (TorqueObject child in _children)
            {
                if (child.Name == name)
                    return child;
            }
            if (recursive)
            {
                foreach (TorqueObject child in _children)
                {
                    TorqueFolder folder = child as TorqueFolder;
                    TorqueObject found = folder == null ? null : folder.FindObject(name, true);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }
}
