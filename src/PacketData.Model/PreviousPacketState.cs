using System;
using PacketData.Model.Enum;

namespace PacketData.Model
{
    /// <summary>The state of the last packet seen on a channel, kept for NAV-based airtime.</summary>
    [Serializable]
    public sealed class PreviousPacketState : IEquatable<PreviousPacketState>, IComparable<PreviousPacketState>, IComparable
    {
        internal readonly int dm;
        internal readonly FrameSuperType dn;
        internal readonly uint dp;
        internal readonly uint dq;

        public PreviousPacketState(int channel, FrameSuperType superFrame, uint nav, uint abaAccumulator)
        {
            dm = channel;
            dn = superFrame;
            dp = nav;
            dq = abaAccumulator;
        }

        public int Channel => dm;
        public FrameSuperType SuperFrame => dn;
        public uint Nav => dp;
        public uint AbaAccumulator => dq;

        public int CompareTo(PreviousPacketState other) => other == null ? 1 : PacketComparer.ComparePreviousStates(this, other, null);
        public int CompareTo(object obj) => CompareTo(obj as PreviousPacketState);
        public bool Equals(PreviousPacketState other) => other != null && PacketComparer.ComparePreviousStates(this, other, null) == 0;
        public override bool Equals(object obj) => Equals(obj as PreviousPacketState);
        public override int GetHashCode() => dm ^ ((int)dn << 8) ^ (int)(dp << 16) ^ (int)dq;
    }
}
