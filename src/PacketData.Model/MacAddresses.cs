using System;

namespace PacketData.Model
{
    /// <summary>The four address fields of an 802.11 header.</summary>
    [Serializable]
    public sealed class MacAddresses : IEquatable<MacAddresses>, IComparable<MacAddresses>, IComparable
    {
        internal readonly ulong aw;
        internal readonly ulong ax;
        internal readonly ulong ay;
        internal readonly ulong az;

        public MacAddresses(ulong address1, ulong address2, ulong address3, ulong address4)
        {
            aw = address1;
            ax = address2;
            ay = address3;
            az = address4;
        }

        public ulong Address1 => aw;
        public ulong Address2 => ax;
        public ulong Address3 => ay;
        public ulong Address4 => az;

        public int CompareTo(MacAddresses other) => other == null ? 1 : MacAddressesComparer.CompareMacAddresses(this, other, null);
        public int CompareTo(object obj) => CompareTo(obj as MacAddresses);
        public bool Equals(MacAddresses other) => other != null && MacAddressesComparer.CompareMacAddresses(this, other, null) == 0;
        public override bool Equals(object obj) => Equals(obj as MacAddresses);
        public override int GetHashCode() => (aw ^ (ax << 1) ^ (ay << 2) ^ (az << 3)).GetHashCode();
    }
}
