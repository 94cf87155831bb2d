// Stand-in for the Torque X engine: the base of every component.
using System.Collections.Generic;

namespace GarageGames.Torque.Core
{
    public class TorqueComponent
    {
        private TorqueObject _owner;

        public TorqueObject Owner
        {
            get { return _owner; }
        }

        public virtual void CopyTo(TorqueComponent obj)
        {
        }

        protected virtual bool _OnRegister(TorqueObject owner)
        {
            _owner = owner;
            _RegisterInterfaces(owner);
            return true;
        }

        protected virtual void _PostRegister()
        {
        }

        protected virtual void _OnUnregister()
        {
        }

        protected virtual void _RegisterInterfaces(TorqueObject owner)
        {
        }

        protected virtual void _GetInterfaces(PatternMatch typeMatch, PatternMatch nameMatch, List<TorqueInterface> list)
        {
        }

        internal bool _Register(TorqueObject owner)
        {
            return _OnRegister(owner);
        }

        internal void _AfterRegister()
        {
            _PostRegister();
        }

        internal void _Unregister()
        {
            _OnUnregister();
        }

        internal void _CollectInterfaces(PatternMatch typeMatch, PatternMatch nameMatch, List<TorqueInterface> list)
        {
            _GetInterfaces(typeMatch, nameMatch, list);
        }
    }
}
