/*
 * Holds the four BlockAck control fields in an immutable object whose ordering, equality and hash
 * all come from those fields. Both CompareTo and Equals delegate to
 * BlockAckControlComparer.CompareBlockAcks, so two instances are equal exactly when that
 * comparison returns 0. They are ordered by ack policy, then multi-TID, then compressed bitmap,
 * then TID.
 */
using System;

namespace PacketData.Model
{
    /// <summary>The BlockAck (request) control field: ack policy, multi-TID, compressed bitmap and TID.</summary>
    [Serializable]
    public sealed class BlockAckControl : IEquatable<BlockAckControl>, IComparable<BlockAckControl>, IComparable
    {
        internal readonly bool ackPolicy;
        internal readonly bool multiTid;
        internal readonly bool compressedBitmap;
        internal readonly uint tid;

        public BlockAckControl(bool ackPolicy, bool multiTid, bool compressedBitmap, uint tid)
        {
            this.ackPolicy = ackPolicy;
            this.multiTid = multiTid;
            this.compressedBitmap = compressedBitmap;
            this.tid = tid;
        }

        public bool AckPolicy => ackPolicy;
        public bool MultiTid => multiTid;
        public bool CompressedBitmap => compressedBitmap;
        public uint Tid => tid;

        /// <summary>
        /// A null other sorts before this instance and gives 1; the comparer itself does not check
        /// for null.
        /// </summary>
        public int CompareTo(BlockAckControl other) => other == null ? 1 : BlockAckControlComparer.CompareBlockAcks(this, other, null);
        public int CompareTo(object obj) => CompareTo(obj as BlockAckControl);
        public bool Equals(BlockAckControl other) => other != null && BlockAckControlComparer.CompareBlockAcks(this, other, null) == 0;
        public override bool Equals(object obj) => Equals(obj as BlockAckControl);
        /// <summary>
        /// The three flags fill the low three bits and the TID sits above them: tid 5 with only
        /// ackPolicy set gives (5&lt;&lt;3)|4 = 44. Equal instances share all four fields, so they
        /// hash the same.
        /// </summary>
        public override int GetHashCode() => (int)(tid << 3) | (ackPolicy ? 4 : 0) | (multiTid ? 2 : 0) | (compressedBitmap ? 1 : 0);
    }
}
