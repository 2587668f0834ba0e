using System;

namespace PacketData.Model
{
    /// <summary>The sequence-control field: fragment number and sequence number.</summary>
    [Serializable]
    public sealed class SequenceControl : IEquatable<SequenceControl>, IComparable<SequenceControl>, IComparable
    {
        internal readonly uint bi;
        internal readonly uint bj;

        public SequenceControl(uint fragmentNumber, uint sequenceNumber)
        {
            bi = fragmentNumber;
            bj = sequenceNumber;
        }

        public uint FragmentNumber => bi;
        public uint SequenceNumber => bj;

        public int CompareTo(SequenceControl other)
        {
            if (other == null)
                return 1;
            int result = bi.CompareTo(other.bi);
            return result != 0 ? result : bj.CompareTo(other.bj);
        }

        public int CompareTo(object obj) => CompareTo(obj as SequenceControl);
        public bool Equals(SequenceControl other) => other != null && bi == other.bi && bj == other.bj;
        public override bool Equals(object obj) => Equals(obj as SequenceControl);
        public override int GetHashCode() => (int)(bi | (bj << 4));
    }
}
