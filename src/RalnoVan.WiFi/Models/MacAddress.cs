/*
 * Keeps the address as one masked ulong, and derives the bytes, type, text, ordering and equality
 * from it.
 */
using System;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
    /// <summary>A 48-bit MAC address held in the low bytes of a ulong (first octet most significant).</summary>
    [Serializable]
    public class MacAddress : IMacAddress, IComparable<IMacAddress>
    {
        /// <summary>
        /// Unresolved uses the all-ones value, so an unresolved address reports Broadcast and
        /// equals a real broadcast address.
        /// </summary>
        private const ulong UnresolvedValue = 0xFFFFFFFFFFFFUL;

        private readonly ulong _value;

        public MacAddress(ulong value)
        {
            // Bits above the low 48 are dropped, so 0x1000000000001 becomes 0x000000000001.
            _value = value & 0xFFFFFFFFFFFFUL;
        }

        /// <summary>The address of a role (BSSID, client, …) that could not be resolved.</summary>
        public static MacAddress Unresolved() => new MacAddress(UnresolvedValue);

        public byte[] ItsBytes
        {
            get
            {
                var bytes = new byte[6];
                for (int i = 0; i < 6; i++)
                    bytes[i] = (byte)(_value >> (8 * (5 - i)));
                return bytes;
            }
        }

        /// <summary>
        /// Multicast tests the lowest bit of the first octet, so 01:00:5E:00:00:01 is Multicast,
        /// and the all-ones value is checked first and gives Broadcast.
        /// </summary>
        public MacAddressType ItsType =>
            _value == 0xFFFFFFFFFFFFUL ? MacAddressType.Broadcast
            : (_value & 0x010000000000UL) != 0 ? MacAddressType.Multicast
            : MacAddressType.Unicast;

        public ulong ItsUlongValue => _value;

        /// <summary>
        /// Clears the low four bits, so 00:11:22:33:44:5F gives 00:11:22:33:44:50.
        /// </summary>
        public ulong ItsUlongRadioValue => _value & 0xfffffffffffffff0;

        public int CompareTo(IMacAddress other) => other == null ? 1 : _value.CompareTo(other.ItsUlongValue);

        public ulong toLong() => _value;

        public override bool Equals(object obj) => obj is IMacAddress other && other.ItsUlongValue == _value;

        public override int GetHashCode() => _value.GetHashCode();

        public override string ToString()
        {
            var b = ItsBytes;
            return $"{b[0]:X2}:{b[1]:X2}:{b[2]:X2}:{b[3]:X2}:{b[4]:X2}:{b[5]:X2}";
        }
    }
}
