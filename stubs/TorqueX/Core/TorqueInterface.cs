// Stand-in for the Torque X engine: interfaces that components hand out by type and name.
namespace GarageGames.Torque.Core
{
    public class TorqueInterface
    {
        internal virtual void _Attach(TorqueComponent component)
        {
        }
    }

    public class TorqueInterfaceWrap<T> : TorqueInterface where T : class
    {
        public T Wrap;

        internal override void _Attach(TorqueComponent component)
        {
            if (Wrap == null)
                Wrap = component as T;
        }
    }

    public class ValueInterface<T> : TorqueInterface
    {
        public virtual T Value { get; set; }
    }

    public class ValueInPlaceInterface<T> : ValueInterface<T>
    {
        public T _value;

        public ValueInPlaceInterface()
        {
        }

        public ValueInPlaceInterface(T value)
        {
            _value = value;
        }

        public override T Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// An empty pattern matches everything; otherwise names match ignoring case.
    /// </summary>
    public class PatternMatch
    {
        private readonly string _pattern;

        public PatternMatch(string pattern)
        {
            _pattern = pattern;
        }

        public bool TestMatch(string value)
        {
            return string.IsNullOrEmpty(_pattern) || string.Equals(_pattern, value, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
