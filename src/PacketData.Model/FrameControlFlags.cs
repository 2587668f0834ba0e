/*
 * Represents the eight frame-control flag bits as an immutable object with value equality, a total
 * order and a hash. CompareTo compares toDs itself, then hands off to
 * FrameControlFlagsComparer.CompareFrameFlagsLow, which checks fromDs, moreFragments and retry
 * before CompareFrameFlagsHigh handles the last four, so the flags are compared in declaration
 * order. Equality goes through FrameControlFlagsComparer.EqualsFrameFlags, which checks all eight
 * fields, so Equals and a zero CompareTo agree.
 */
using System;

namespace PacketData.Model
{
    /// <summary>The flag bits of the frame-control field, in bit order.</summary>
    [Serializable]
    public sealed class FrameControlFlags : IEquatable<FrameControlFlags>, IComparable<FrameControlFlags>, IComparable
    {
        internal readonly bool toDs;
        internal readonly bool fromDs;
        internal readonly bool moreFragments;
        internal readonly bool retry;
        internal readonly bool powerManagement;
        internal readonly bool moreData;
        internal readonly bool protectedFrame;
        internal readonly bool order;

        public FrameControlFlags(bool toDs, bool fromDs, bool moreFragments, bool retry, bool powerManagement, bool moreData, bool protectedFrame, bool order)
        {
            this.toDs = toDs;
            this.fromDs = fromDs;
            this.moreFragments = moreFragments;
            this.retry = retry;
            this.powerManagement = powerManagement;
            this.moreData = moreData;
            this.protectedFrame = protectedFrame;
            this.order = order;
        }

        public bool ToDs => toDs;
        public bool FromDs => fromDs;
        public bool MoreFragments => moreFragments;
        public bool Retry => retry;
        public bool PowerManagement => powerManagement;
        public bool MoreData => moreData;
        public bool ProtectedFrame => protectedFrame;
        public bool Order => order;

        public int CompareTo(FrameControlFlags other)
        {
            // A null other sorts first; without this check the comparer would read fields from
            // null.
            if (other == null)
                return 1;
            int result = toDs.CompareTo(other.toDs);
            return result != 0 ? result : FrameControlFlagsComparer.CompareFrameFlagsLow(this, other, null);
        }

        public int CompareTo(object obj) => CompareTo(obj as FrameControlFlags);
        public bool Equals(FrameControlFlags other) => FrameControlFlagsComparer.EqualsFrameFlags(this, other, null);
        /// <summary>
        /// Null or an object of another type gives false rather than throwing.
        /// </summary>
        public override bool Equals(object obj) => FrameControlFlagsComparer.EqualsFrameFlags(this, obj, null);
        /// <summary>
        /// Each flag owns one bit, so each distinct combination maps to its own value in 0..255;
        /// for example, toDs and retry give 1|8 = 9.
        /// </summary>
        public override int GetHashCode() =>
            (toDs ? 1 : 0) | (fromDs ? 2 : 0) | (moreFragments ? 4 : 0) | (retry ? 8 : 0) | (powerManagement ? 16 : 0) | (moreData ? 32 : 0) | (protectedFrame ? 64 : 0) | (order ? 128 : 0);
    }
}
