/*
 * Holds the four 802.11 address fields as 64-bit values in an immutable object with value
 * equality, ordering and a hash. Both CompareTo and Equals use
 * MacAddressesComparer.CompareMacAddresses, which orders by address1 first and address4 last.
 */
using System;

namespace PacketData.Model
{
    /// <summary>The four address fields of an 802.11 header.</summary>
    [Serializable]
    public sealed class MacAddresses : IEquatable<MacAddresses>, IComparable<MacAddresses>, IComparable
    {
        internal readonly ulong address1;
        internal readonly ulong address2;
        internal readonly ulong address3;
        internal readonly ulong address4;

        public MacAddresses(ulong address1, ulong address2, ulong address3, ulong address4)
        {
            this.address1 = address1;
            this.address2 = address2;
            this.address3 = address3;
            this.address4 = address4;
        }

        public ulong Address1 => address1;
        public ulong Address2 => address2;
        public ulong Address3 => address3;
        public ulong Address4 => address4;

        /// <summary>
        /// A null other sorts first and gives 1, because the comparer does not check for null.
        /// </summary>
        public int CompareTo(MacAddresses other) => other == null ? 1 : MacAddressesComparer.CompareMacAddresses(this, other, null);
        public int CompareTo(object obj) => CompareTo(obj as MacAddresses);
        public bool Equals(MacAddresses other) => other != null && MacAddressesComparer.CompareMacAddresses(this, other, null) == 0;
        public override bool Equals(object obj) => Equals(obj as MacAddresses);
        /// <summary>
        /// Shifting each address by its position lets swapped addresses hash differently:
        /// address1=1 with address2=0 gives 1, and the reverse gives 2.
        /// </summary>
        public override int GetHashCode() => (address1 ^ (address2 << 1) ^ (address3 << 2) ^ (address4 << 3)).GetHashCode();
    }
}
