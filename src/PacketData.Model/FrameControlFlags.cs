using System;

namespace PacketData.Model
{
    /// <summary>The flag bits of the frame-control field, in bit order.</summary>
    [Serializable]
    public sealed class FrameControlFlags : IEquatable<FrameControlFlags>, IComparable<FrameControlFlags>, IComparable
    {
        internal readonly bool ba;
        internal readonly bool bb;
        internal readonly bool bc;
        internal readonly bool bd;
        internal readonly bool be;
        internal readonly bool bf;
        internal readonly bool bg;
        internal readonly bool bh;

        public FrameControlFlags(bool toDs, bool fromDs, bool moreFragments, bool retry, bool powerManagement, bool moreData, bool protectedFrame, bool order)
        {
            ba = toDs;
            bb = fromDs;
            bc = moreFragments;
            bd = retry;
            be = powerManagement;
            bf = moreData;
            bg = protectedFrame;
            bh = order;
        }

        public bool ToDs => ba;
        public bool FromDs => bb;
        public bool MoreFragments => bc;
        public bool Retry => bd;
        public bool PowerManagement => be;
        public bool MoreData => bf;
        public bool ProtectedFrame => bg;
        public bool Order => bh;

        public int CompareTo(FrameControlFlags other)
        {
            if (other == null)
                return 1;
            int result = ba.CompareTo(other.ba);
            return result != 0 ? result : FrameControlFlagsComparer.CompareFrameFlagsLow(this, other, null);
        }

        public int CompareTo(object obj) => CompareTo(obj as FrameControlFlags);
        public bool Equals(FrameControlFlags other) => FrameControlFlagsComparer.EqualsFrameFlags(this, other, null);
        public override bool Equals(object obj) => FrameControlFlagsComparer.EqualsFrameFlags(this, obj, null);
        public override int GetHashCode() =>
            (ba ? 1 : 0) | (bb ? 2 : 0) | (bc ? 4 : 0) | (bd ? 8 : 0) | (be ? 16 : 0) | (bf ? 32 : 0) | (bg ? 64 : 0) | (bh ? 128 : 0);
    }
}
