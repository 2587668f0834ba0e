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
            Flag5 = fcsPresent;
            Value6 = dataRateBps;
            Value7 = rssi;
            Value8 = noise;
            Flag9 = fcsBad;
            Flag10 = shortPreamble;
            Flag11 = shortGuardInterval;
            Flag12 = ht40;
            Flag13 = twoGhz;
            Flag14 = fiveGhz;
            Flag15 = cck;
            Flag16 = ofdm;
            Value17 = mcs;
            Value18 = spatialStreams;
            Flag19 = greenfield;
            Flag20 = retransmit;
            Value21 = channelFrequency;
            Value22 = channelNumber;
            Value23 = channelWidthMHz;
            Flag24 = vht;
            Value25 = antenna;
            Value26 = value26;
            Value27 = value27;
            Value28 = value28;
        }

        public bool EtherCrcError { get; }
        public bool Vlan { get; }
        public bool MultiCasting { get; }
        public bool DuplicatedPackets { get; }
        public bool Flag5 { get; }
        public int Value6 { get; }
        public int Value7 { get; }
        public int Value8 { get; }
        public bool Flag9 { get; }
        public bool Flag10 { get; }
        public bool Flag11 { get; }
        public bool Flag12 { get; }
        public bool Flag13 { get; }
        public bool Flag14 { get; }
        public bool Flag15 { get; }
        public bool Flag16 { get; }
        public int Value17 { get; }
        public int Value18 { get; }
        public bool Flag19 { get; }
        public bool Flag20 { get; }
        public int Value21 { get; }
        public int Value22 { get; }
        public int Value23 { get; }
        public bool Flag24 { get; }
        public int Value25 { get; }
        public int Value26 { get; }
        public int Value27 { get; }
        public int Value28 { get; }

        public bool FcsPresent => Flag5;
        public int DataRateBps => Value6;
        public int Rssi => Value7;
        public bool FcsBad => Flag9;
        public int ChannelNumber => Value22;

        public int CompareTo(PlcpInfo other) => other == null ? 1 : PlcpInfoComparison.CompareCjToCl(this, other, null);
        public int CompareTo(object obj) => CompareTo(obj as PlcpInfo);
        public bool Equals(PlcpInfo other) => other != null && PlcpInfoComparison.EqualsCjToCr(this, other, null);
        public override bool Equals(object obj) => Equals(obj as PlcpInfo);
        public override int GetHashCode() => PlcpInfoComparison.ComputeHashCode(this, null);
    }
}
