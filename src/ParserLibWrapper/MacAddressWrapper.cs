/*
 * Exposes a MAC address held both as raw bytes and as one 64-bit number. Ordering, equality and
 * hashing use only the number, and the text form is built from the first six bytes.
 */
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace ParserLibWrapper
{
    public partial class MacAddressWrapper : IMacAddress
    {
        private byte[] _bytes;
        private ulong _uLongValue;
        private MacAddressType _macAddressType;

        public virtual byte[] ItsBytes => _bytes;

        public virtual MacAddressType ItsType => _macAddressType;

        public virtual ulong ItsUlongValue => _uLongValue;

        /// <summary>
        /// Clears the low four bits, so addresses that differ only there give the same value, for
        /// example 0x...A3 becomes 0x...A0.
        /// </summary>
        public virtual ulong ItsUlongRadioValue => _uLongValue & 0xfffffffffffffff0;

        public virtual int CompareTo(IMacAddress other) => _uLongValue == other.ItsUlongValue ? 0 : (_uLongValue < other.ItsUlongValue ? -1 : 1);

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;
            return (_uLongValue == ((IMacAddress)obj).ItsUlongValue) ? true : false;
        }

        public override int GetHashCode()
        {
            ulong num = _uLongValue;
            // Adds the high and low 32-bit halves, so the hash depends on all 64 bits.
            return (int)(num >> 32) + (int)num;
        }

        public override string ToString() => $"{_bytes[0]:X2}:{_bytes[1]:X2}:{_bytes[2]:X2}:{_bytes[3]:X2}:{_bytes[4]:X2}:{_bytes[5]:X2}";

        public virtual ulong toLong() => _uLongValue;
    }
}
