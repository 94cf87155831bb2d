// Stand-in for the Torque X engine: a named object type bit.
namespace GarageGames.Torque.Core
{
    public struct TorqueObjectType
    {
        private readonly ulong _bits;

        internal TorqueObjectType(ulong bits)
        {
            _bits = bits;
        }

        public ulong Bits
        {
            get { return _bits; }
        }
    }
}
