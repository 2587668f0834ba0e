/*
 * Holds, immutably, what a beacon or probe response reports about its access point: timestamp,
 * interval, capability bits, which PHY kinds it supports, channel layout, protection, device name,
 * buffered-frame flags and supported rates. The constructor sets every value once and the getters
 * only read them back. A BssidDescriptor built from its address alone starts with Empty until
 * other code supplies parsed values.
 */
using System;

namespace PacketData.Model
{
    /// <summary>What a beacon or probe response says about its access point.</summary>
    [Serializable]
    public sealed class BeaconInfo
    {
        public BeaconInfo(ulong timestamp, ushort interval, ushort capabilities, bool phyUnknown, bool phyDsss, bool phyOfdm,
                          bool phyHrdsss, bool phyErp, bool phyHt, bool phyVht, bool phyNone, int channelWidth,
                          int primaryChannel, int secondaryChannel, bool secondaryChannelValid, bool protectionEnabled,
                          string deviceName, bool broadcastBufferedFrames, bool dataBufferedFrames, byte[] supportedRatesKhz)
        {
            Timestamp = timestamp;
            Interval = interval;
            Capabilities = capabilities;
            PhyUnknown = phyUnknown;
            PhyDsss = phyDsss;
            PhyOfdm = phyOfdm;
            PhyHrdsss = phyHrdsss;
            PhyErp = phyErp;
            PhyHt = phyHt;
            PhyVht = phyVht;
            PhyNone = phyNone;
            ChannelWidth = channelWidth;
            PrimaryChannel = primaryChannel;
            SecondaryChannel = secondaryChannel;
            SecondaryChannelValid = secondaryChannelValid;
            ProtectionEnabled = protectionEnabled;
            DeviceName = deviceName;
            BroadcastBufferedFrames = broadcastBufferedFrames;
            DataBufferedFrames = dataBufferedFrames;
            SupportedRatesKhz = supportedRatesKhz;
        }

        public ulong Timestamp { get; }
        public ushort Interval { get; }
        public ushort Capabilities { get; }
        public bool PhyUnknown { get; }
        public bool PhyDsss { get; }
        public bool PhyOfdm { get; }
        public bool PhyHrdsss { get; }
        public bool PhyErp { get; }
        public bool PhyHt { get; }
        public bool PhyVht { get; }
        public bool PhyNone { get; }
        public int ChannelWidth { get; }
        public int PrimaryChannel { get; }
        public int SecondaryChannel { get; }
        public bool SecondaryChannelValid { get; }
        public bool ProtectionEnabled { get; }
        public string DeviceName { get; }
        public bool BroadcastBufferedFrames { get; }
        public bool DataBufferedFrames { get; }
        public byte[] SupportedRatesKhz { get; }

        /// <summary>
        /// Every number is zero and every PHY flag false except PhyNone, with an empty name and an
        /// empty rates array. It is one shared instance, so SupportedRatesKhz returns the same
        /// empty array to every reader.
        /// </summary>
        internal static readonly BeaconInfo Empty = new BeaconInfo(0UL, 0, 0, false, false, false, false, false, false, false, true, 0, 0, 0, false, false, string.Empty, false, false, new byte[0]);
    }
}
