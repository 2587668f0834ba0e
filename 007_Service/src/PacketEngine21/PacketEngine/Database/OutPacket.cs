using SQLite.Net.Attributes;
using PacketData.Model;
using PacketData.Model.Interface;
using PacketData.Parser;
using PacketData.Model.Enum;
using PacketData.Utility.BitUtil;

namespace PacketEngine
{
    /// <summary>
    /// This entity models the <see cref="IPacket"/> in SQLite.
    /// Do not use this entity directly with <see cref="SQLiteConnection"/>s. Use <see cref="IPacket"/> instead.
    /// </summary>
    public class OutPacket : Packet
    {
        
        [Column("next_id")]
        public int ItsNextOnChannelPacketNumber { get; set; }

        [Column("prev_id")]
        public int ItsPrevOnChannelPacketNumber { get; set; }

        public int ItsNextOnChannelIndex { get; }

        public int ItsPrevOnChannelIndex { get; }
    }
}
