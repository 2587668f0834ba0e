using System;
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
    public class Packet
    {
        /// <summary>
        /// Left as 0 on insert, sqlite-net assigns the id and writes it back here.
        /// </summary>
        [Column("id"),AutoIncrement,PrimaryKey]
        public int ItsId { get; set; }

        /// <summary>
        /// With no Column attribute, sqlite-net names this column after the property.
        /// </summary>
        public Int64 ItsTimestampInUs { get; set; }

        /// <summary>
        /// Enum columns hold the integer value, so renumbering the enum changes the meaning of
        /// stored rows.
        /// </summary>
        [Column("frame_type")]
        public FrameType ItsType { get; set; }

        [Column("frame_subtype")]
        public FrameSubType ItsSubType { get; set; }

        [Column("frame_supertype")]
        public FrameSuperType ItsSuperType { get; set; }

        [Column("to_ds")]
        public bool ItsToDsFlag { get; set; }

        [Column("from_ds")]
        public bool ItsFromDsFlag { get; set; }

        [Column("retry_flag")]
        public bool ItsRetryFlag { get; set; }

        [Column("duration")]
        public UInt16 ItsDuration { get; set; }

        [Column("association_id")]
        public UInt16 ItsAssociationId { get; set; }

        [Column("mac_address_1")]
        public Int64 ItsMacAddress1 { get; set; }

        [Column("mac_address_2")]
        public Int64 ItsMacAddress2 { get; set; }

        [Column("mac_address_3")]
        public Int64 ItsMacAddress3 { get; set; }

        [Column("mac_address_4")]
        public Int64 ItsMacAddress4 { get; set; }
        
        [Column("phy_type")]
        public PhyType ItsPhyType { get; set; }

        [Column("valid_packet")]
        public bool ItsValidFlag { get; set; }

        [Column("airtime_microseconds")]
        public UInt32 ItsAirTimeUs { get; set; }
        
        /// <summary>
        /// Additional time they waited after DIFS'ing and before they were able 
        /// to begin transmitting the packet.
        /// </summary>
        [Column("arbitration_microseconds")]
        public int ItsArbitrationUs { get; set; }
        
        /// <summary>
        /// OPTIONAL FIELD. If the packet is an ACK or CTS then this field is set to zero
        /// </summary>
        [Column("qos_control")]
        public UInt16 ItsQosControl { get; set; }

        /// <summary>
        /// OPTIONAL FIELD. Set to zero if HTC field is not present in frame.
        /// For ACKs, CTS, and other non-data packets then this field will be zero.
        /// </summary>
        [Column("ht_control")]
        public UInt32 ItsHtControl { get; set; }
        /// <summary>
        /// The column name differs from the property name, so hand-written SQL must use
        /// plcp_fcp_present as spelled.
        /// </summary>
        [Column("plcp_fcp_present")]
        public bool ItsPlcpFcsPresent { get; set; }

        [Column("plcp_fcs_bad")]
        public bool ItsFcsBadFlag { get; set; }

        [Column("plcp_datarate_bps")]
        public int ItsDataRateBps { get; set; }

        [Column("plcp_channel_number")]
        public int ItsPlcpChannelNumber { get; set; }

        [Column("plcp_rssi")]
        public int ItsRssi { get; set; }

        [Column("packet_bytes")]
        public byte[] ItsPacketBytes { get; set; }
    }
}
