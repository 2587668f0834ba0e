/*
 * Holds an 802.11 sequence-control value as its fragment and sequence numbers, with value
 * equality, a hash and an ordering.
 */
using System;

namespace PacketData.Model
{
    /// <summary>The sequence-control field: fragment number and sequence number.</summary>
    [Serializable]
    public sealed class SequenceControl : IEquatable<SequenceControl>, IComparable<SequenceControl>, IComparable
    {
        internal readonly uint fragmentNumber;
        internal readonly uint sequenceNumber;

        public SequenceControl(uint fragmentNumber, uint sequenceNumber)
        {
            this.fragmentNumber = fragmentNumber;
            this.sequenceNumber = sequenceNumber;
        }

        public uint FragmentNumber => fragmentNumber;
        public uint SequenceNumber => sequenceNumber;

        public int CompareTo(SequenceControl other)
        {
            if (other == null)
                return 1;
            // Orders by fragment number first and only then by sequence number, so fragment 0,
            // sequence 900 sorts before fragment 1, sequence 5.
            int result = fragmentNumber.CompareTo(other.fragmentNumber);
            return result != 0 ? result : sequenceNumber.CompareTo(other.sequenceNumber);
        }

        public int CompareTo(object obj) => CompareTo(obj as SequenceControl);
        public bool Equals(SequenceControl other) => other != null && fragmentNumber == other.fragmentNumber && sequenceNumber == other.sequenceNumber;
        public override bool Equals(object obj) => Equals(obj as SequenceControl);
        /// <summary>
        /// Packs the sequence number four bits above the fragment number: fragment 2 and sequence
        /// 100 give 100 &lt;&lt; 4 = 1600, OR 2 = 1602.
        /// </summary>
        public override int GetHashCode() => (int)(fragmentNumber | (sequenceNumber << 4));
    }
}
