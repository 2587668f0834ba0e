/*
 * Holds the radio-header values decoded for one captured frame as an immutable record and gives it
 * value semantics. Equality, hashing and ordering all use every one of the 28 properties, and
 * PlcpInfoComparison does the field-by-field work. The properties are set only in the constructor,
 * so an instance's hash and sort position stay fixed while it sits in a dictionary, hash set or
 * sorted collection.
 */
using System;

namespace PacketData.Model
{
    /// <summary>
    /// What the radio header (radiotap or PPI) says about a frame: FCS presence and validity,
    /// data rate, signal and noise, band and modulation flags, channel.
    /// </summary>
    [Serializable]
    public sealed class PlcpInfo : IEquatable<PlcpInfo>, IComparable<PlcpInfo>, IComparable
    {
        /// <summary>
        /// Parameters map one-to-one, in the same order, onto the properties. No value is checked
        /// or range-limited, so a negative rate, channel or antenna index is stored exactly as
        /// given.
        /// </summary>
        public PlcpInfo(bool etherCrcError, bool vlan, bool multiCasting, bool duplicatedPackets, bool fcsPresent,
                        int dataRateBps, int rssi, int noise, bool fcsBad, bool shortPreamble, bool shortGuardInterval,
                        bool ht40, bool twoGhz, bool fiveGhz, bool cck, bool ofdm, int mcs, int spatialStreams,
                        bool greenfield, bool retransmit, int channelFrequency, int channelNumber, int channelWidthMHz,
                        bool vht, int antenna, int value26, int value27, int value28)
        {
            EtherCrcError = etherCrcError;
            Vlan = vlan;
            MultiCasting = multiCasting;
            DuplicatedPackets = duplicatedPackets;
            FcsPresent = fcsPresent;
            DataRateBps = dataRateBps;
            Rssi = rssi;
            Noise = noise;
            FcsBad = fcsBad;
            ShortPreamble = shortPreamble;
            ShortGuardInterval = shortGuardInterval;
            Ht40 = ht40;
            TwoGhz = twoGhz;
            FiveGhz = fiveGhz;
            Cck = cck;
            Ofdm = ofdm;
            Mcs = mcs;
            SpatialStreams = spatialStreams;
            Greenfield = greenfield;
            Retransmit = retransmit;
            ChannelFrequency = channelFrequency;
            ChannelNumber = channelNumber;
            ChannelWidthMHz = channelWidthMHz;
            Vht = vht;
            Antenna = antenna;
            Value26 = value26;
            Value27 = value27;
            Value28 = value28;
        }

        /// <summary>
        /// Declaration order here is also the comparison order: EtherCrcError is the most
        /// significant sort key and Value28 the least.
        /// </summary>
        public bool EtherCrcError { get; }
        public bool Vlan { get; }
        public bool MultiCasting { get; }
        public bool DuplicatedPackets { get; }
        public bool FcsPresent { get; }
        public int DataRateBps { get; }
        public int Rssi { get; }
        public int Noise { get; }
        public bool FcsBad { get; }
        public bool ShortPreamble { get; }
        public bool ShortGuardInterval { get; }
        public bool Ht40 { get; }
        public bool TwoGhz { get; }
        public bool FiveGhz { get; }
        public bool Cck { get; }
        public bool Ofdm { get; }
        public int Mcs { get; }
        public int SpatialStreams { get; }
        public bool Greenfield { get; }
        public bool Retransmit { get; }
        public int ChannelFrequency { get; }
        public int ChannelNumber { get; }
        public int ChannelWidthMHz { get; }
        public bool Vht { get; }
        public int Antenna { get; }
        public int Value26 { get; }
        public int Value27 { get; }
        public int Value28 { get; }

        /// <summary>
        /// A null other returns 1, so null sorts before any instance. Otherwise the first property
        /// that differs decides the result. Example: two instances that differ only in Vlan (false
        /// here, true there) give -1, because false sorts before true.
        /// </summary>
        public int CompareTo(PlcpInfo other) => other == null ? 1 : PlcpInfoComparison.CompareEtherCrcErrorToMultiCasting(this, other, null);
        /// <summary>
        /// An object that is not a PlcpInfo, like null itself, becomes null through as and yields 1
        /// instead of throwing.
        /// </summary>
        public int CompareTo(object obj) => CompareTo(obj as PlcpInfo);
        /// <summary>
        /// True only when all 28 properties match; a null other is never equal.
        /// </summary>
        public bool Equals(PlcpInfo other) => other != null && PlcpInfoComparison.EqualsEtherCrcErrorToFcsBad(this, other, null);
        public override bool Equals(object obj) => Equals(obj as PlcpInfo);
        /// <summary>
        /// Hashes all 28 properties, so instances that are Equals also share a hash code, which
        /// dictionaries and hash sets depend on.
        /// </summary>
        public override int GetHashCode() => PlcpInfoComparison.ComputeHashCode(this, null);
    }
}
