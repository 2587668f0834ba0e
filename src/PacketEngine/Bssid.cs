using SQLite;
using PacketData.Model;
using PacketData.Parser;
using PacketData.Model.Enum;

namespace PacketEngine
{
    /// <summary>
    /// This entity models the <see cref="IBssid"/> in SQLite.
    /// Do not use this entity directly with <see cref="SQLiteConnection"/>s
    /// except for retrieving location of a <see cref="Packet"/>. Use <see cref="IBssid"/> instead.
    /// </summary>
    public class Bssid
    {
        /// <summary>
        /// Left as 0 on insert, sqlite-net assigns the id and writes it back here.
        /// </summary>
        [Column("id"), AutoIncrement, PrimaryKey]
        public int ItsId { get; set; }

        /// <summary>
        /// Stored as a 64-bit integer column, not as text.
        /// </summary>
        [Column("bssid")]
        public long ItsBssid { get; set; }

        [Column("channel_width")]
        public int ItsChannelWidth { get; set; }

        [Column("channel")]
        public int ItsChannel { get; set; }

        [Column("secondary_channel")]
        public int ItsSecondaryChannel { get; set; }

        /// <summary>
        /// sqlite-net stores bool columns as the integers 0 or 1.
        /// </summary>
        [Column("b_protection_on")]
        public bool ItsBProtectionFlag { get; set; }

        [Column("g_protection_on")]
        public bool ItsGProtectionFlag { get; set; }

        [Column("device_name")]
        public string ItsDeviceName { get; set; }

        /// <summary>
        /// byte[] properties are stored as blobs.
        /// </summary>
        [Column("supported_rates")]
        public byte[] ItsSupportedRates { get; set; }

        [Column("essid")]
        public string ItsEssid { get; set; }

        [Column("wep_flag")]
        public bool ItsWepFlag { get; set; }
         
        [Column("wpa_flag")]
        public bool ItsWpaFlag { get; set; }
          
        [Column("wpa_2_flag")]
        public bool ItsWpa2Flag { get; set; }

        [Column("wps_flag")]
        public bool ItsWpsFlag { get; set; }

        [Column("ie_bytes")]
        public byte[] ItsInformationElementBytes { get; set; }
    }
}
