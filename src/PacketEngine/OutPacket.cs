using SQLite;
using PacketData.Model;
using PacketData.Parser;
using PacketData.Model.Enum;

namespace PacketEngine
{
    /// <summary>
    /// This entity models the <see cref="IPacket"/> in SQLite.
    /// Do not use this entity directly with <see cref="SQLiteConnection"/>s. Use <see cref="IPacket"/> instead.
    /// </summary>
    public class OutPacket : Packet
    {
        
        /// <summary>
        /// Adds these two columns to those inherited from Packet.
        /// </summary>
        [Column("next_id")]
        public int ItsNextOnChannelPacketNumber { get; set; }

        [Column("prev_id")]
        public int ItsPrevOnChannelPacketNumber { get; set; }

        /// <summary>
        /// These have no Column attribute and an internal setter, so only this assembly assigns
        /// them.
        /// </summary>
        public int ItsNextOnChannelIndex { get; internal set; }

        public int ItsPrevOnChannelIndex { get; internal set; }
    }
}
