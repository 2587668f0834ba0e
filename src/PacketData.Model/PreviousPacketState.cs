/*
 * Holds an immutable snapshot of channel, super-frame type, NAV and ABA accumulator. Ordering and
 * equality both go through PacketComparer.ComparePreviousStates, so two states are equal exactly
 * when they compare as 0.
 */
using System;
using PacketData.Model.Enum;

namespace PacketData.Model
{
    /// <summary>The state of the last packet seen on a channel, kept for NAV-based airtime.</summary>
    [Serializable]
    public sealed class PreviousPacketState : IEquatable<PreviousPacketState>, IComparable<PreviousPacketState>, IComparable
    {
        internal readonly int channel;
        internal readonly FrameSuperType superFrame;
        internal readonly uint nav;
        internal readonly uint abaAccumulator;

        public PreviousPacketState(int channel, FrameSuperType superFrame, uint nav, uint abaAccumulator)
        {
            this.channel = channel;
            this.superFrame = superFrame;
            this.nav = nav;
            this.abaAccumulator = abaAccumulator;
        }

        public int Channel => channel;
        public FrameSuperType SuperFrame => superFrame;
        public uint Nav => nav;
        public uint AbaAccumulator => abaAccumulator;

        /// <summary>
        /// A null other sorts before this instance and gives 1; CompareTo(object) turns any
        /// argument that is not a PreviousPacketState into null through as, so it also returns 1.
        /// </summary>
        public int CompareTo(PreviousPacketState other) => other == null ? 1 : PacketComparer.ComparePreviousStates(this, other, null);
        public int CompareTo(object obj) => CompareTo(obj as PreviousPacketState);
        public bool Equals(PreviousPacketState other) => other != null && PacketComparer.ComparePreviousStates(this, other, null) == 0;
        public override bool Equals(object obj) => Equals(obj as PreviousPacketState);
        /// <summary>
        /// Mixes all four fields that Equals compares, so equal states hash alike; for example
        /// channel 1, super-frame value 0, NAV 1 and accumulator 0 give 1 ^ 0 ^ 65536 ^ 0 = 65537.
        /// </summary>
        public override int GetHashCode() => channel ^ ((int)superFrame << 8) ^ (int)(nav << 16) ^ (int)abaAccumulator;
    }
}
