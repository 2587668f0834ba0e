using System;

namespace PacketData.Model.Ppi
{
    /// <summary>What a PPI header and its 802.11-common and 802.11n fields say about a frame.</summary>
    [Serializable]
    public sealed class Header : IEquatable<Header>, IComparable<Header>, IComparable
    {
        internal readonly int ab;
        internal readonly bool ac;
        internal readonly ushort ad;
        internal readonly uint ae;
        internal readonly bool af;
        internal readonly bool ag;
        internal readonly int ah;
        internal readonly ushort ai;
        internal readonly short aj;
        internal readonly short ak;
        internal readonly bool al;
        internal readonly bool am;
        internal readonly bool an;
        internal readonly bool ao;
        internal readonly bool ap;
        internal readonly bool aq;
        internal readonly bool ar;
        internal readonly bool at;

        public Header(int version, bool aligned, ushort length, uint linkType, bool fcsPresent, bool fcsValid, int dataRate,
                      ushort channel, short antSignal, short antNoise, bool ofdm, bool cck, bool twoGhz, bool fiveGhz,
                      bool greenfield, bool retransmit, bool channel40MHz, bool shortGuard)
        {
            ab = version;
            ac = aligned;
            ad = length;
            ae = linkType;
            af = fcsPresent;
            ag = fcsValid;
            ah = dataRate;
            ai = channel;
            aj = antSignal;
            ak = antNoise;
            al = ofdm;
            am = cck;
            an = twoGhz;
            ao = fiveGhz;
            ap = greenfield;
            aq = retransmit;
            ar = channel40MHz;
            at = shortGuard;
        }

        public int version => ab;
        public bool aligned => ac;
        public ushort length => ad;
        public uint linkType => ae;
        public bool fcsPresent => af;
        public bool fcsValid => ag;
        public int dataRate => ah;
        public ushort channel => ai;
        public short antSignal => aj;
        public short antNoise => ak;
        public bool ofdm => al;
        public bool cck => am;
        public bool twoGhz => an;
        public bool fiveGhz => ao;
        public bool greenfield => ap;
        public bool retransmit => aq;
        public bool channel40MHz => ar;
        public bool shortGuard => at;

        public int CompareTo(Header other) => other == null ? 1 : HeaderComparison.CompareAbToAe(this, other, null);
        public int CompareTo(object obj) => CompareTo(obj as Header);
        public bool Equals(Header other) => other != null && HeaderComparison.EqualFieldsAbToAj(this, other, null);
        public override bool Equals(object obj) => Equals(obj as Header);
        public override int GetHashCode() => HeaderComparison.ComputeHeaderHash(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer, this, null);
    }

    /// <summary>One PPI field: type, length and data.</summary>
    [Serializable]
    public sealed class Field
    {
        public Field(ushort fieldType, ushort fieldLength, byte[] data)
        {
            this.fieldType = fieldType;
            this.fieldLength = fieldLength;
            this.data = data;
        }

        public ushort fieldType { get; }
        public ushort fieldLength { get; }
        public byte[] data { get; }
    }
}
