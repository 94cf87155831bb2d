// Stand-in for the Torque X engine: a named object type bit.
namespace GarageGames.Torque.Core
{
    public struct TorqueObjectType
    {
        private readonly string _name;
        private readonly ulong _bits;

        internal TorqueObjectType(string name, ulong bits)
        {
            _name = name;
            _bits = bits;
        }

        public string Name
        {
            get { return _name; }
        }

        public ulong Bits
        {
            get { return _bits; }
        }
    }
}
