using System;

namespace PacketData.Model
{
    /// <summary>The BlockAck (request) control field: ack policy, multi-TID, compressed bitmap and TID.</summary>
    [Serializable]
    public sealed class BlockAckControl : IEquatable<BlockAckControl>, IComparable<BlockAckControl>, IComparable
    {
        internal readonly bool bk;
        internal readonly bool bl;
        internal readonly bool bm;
        internal readonly uint bn;

        public BlockAckControl(bool ackPolicy, bool multiTid, bool compressedBitmap, uint tid)
        {
            bk = ackPolicy;
            bl = multiTid;
            bm = compressedBitmap;
            bn = tid;
        }

        public bool AckPolicy => bk;
        public bool MultiTid => bl;
        public bool CompressedBitmap => bm;
        public uint Tid => bn;

        public int CompareTo(BlockAckControl other) => other == null ? 1 : BlockAckControlComparer.CompareBlockAcks(this, other, null);
        public int CompareTo(object obj) => CompareTo(obj as BlockAckControl);
        public bool Equals(BlockAckControl other) => other != null && BlockAckControlComparer.CompareBlockAcks(this, other, null) == 0;
        public override bool Equals(object obj) => Equals(obj as BlockAckControl);
        public override int GetHashCode() => (int)(bn << 3) | (bk ? 4 : 0) | (bl ? 2 : 0) | (bm ? 1 : 0);
    }
}
