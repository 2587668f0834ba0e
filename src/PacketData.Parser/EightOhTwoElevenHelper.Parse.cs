/*
 * Fills radio-level properties of a PacketDescriptor from its PlcpInfo: PHY kind, channel number,
 * FCS validity, data rate and NAV-based airtime. Each step changes the descriptor it is given and
 * returns that same object. calculateNavBasedAirTime also stores in PacketNavigation the state of
 * the latest packet on each channel.
 */
using System;
using Microsoft.FSharp.Collections;
using PacketData.Model;
using PacketData.Model.Enum;

namespace PacketData.Parser
{
    public static partial class EightOhTwoElevenHelper
    {
        /// <summary>The channel number of a centre frequency in MHz, or the fallback when it is none.</summary>
        internal static int ChannelFromFrequency(int frequency, int fallback)
        {
            // 2484 MHz maps to 14 by itself; 2412–2483 step by 5 MHz from 2407, so 2437 gives
            // (2437 − 2407) / 5 = 6.
            if (frequency == 2484)
                return 14;
            if (frequency >= 2412 && frequency < 2484)
                return (frequency - 2407) / 5;
            // 5000–5899 count from 5000, so 5180 gives 36; 4900–4999 count from 4000, so 4920
            // gives 184; any other frequency, zero included, returns the fallback.
            if (frequency >= 5000 && frequency < 5900)
                return (frequency - 5000) / 5;
            if (frequency >= 4900 && frequency < 5000)
                return (frequency - 4000) / 5;
            return fallback;
        }

        public static PacketDescriptor parsePhyType(PacketDescriptor pd)
        {
            PlcpInfo plcp = pd.PlcpInfo;
            int rate = plcp.DataRateBps;
            bool dsssRate = rate == 1000000 || rate == 2000000 || rate == 5500000 || rate == 11000000;
            // The first match wins. VHT gives Ac, any spatial stream gives N even at 5 GHz, and
            // then 5 GHz gives A. Otherwise CCK, or a 1, 2, 5.5 or 11 Mb/s rate without OFDM,
            // gives B. OFDM or any other nonzero rate gives G, for example 6 Mb/s with no flags
            // set.
            if (plcp.Vht)
                pd.PhyType = PhyType.Ac;
            else if (plcp.SpatialStreams > 0)
                pd.PhyType = PhyType.N;
            else if (plcp.FiveGhz)
                pd.PhyType = PhyType.A;
            else if (plcp.Cck || (dsssRate && !plcp.Ofdm))
                pd.PhyType = PhyType.B;
            else if (plcp.Ofdm || rate > 0)
                pd.PhyType = PhyType.G;
            else
                pd.PhyType = PhyType.Unknown;
            return pd;
        }

        public static PacketDescriptor parseChannel(PacketDescriptor pd)
        {
            PlcpInfo p = pd.PlcpInfo;
            int channel = ChannelFromFrequency(p.ChannelFrequency, p.ChannelNumber);
            // Falling back to the current number means an unknown frequency changes nothing;
            // PlcpInfo is rebuilt only when the number differs, and every other field is copied
            // across.
            if (channel != p.ChannelNumber)
            {
                pd.PlcpInfo = new PlcpInfo(p.EtherCrcError, p.Vlan, p.MultiCasting, p.DuplicatedPackets, p.FcsPresent, p.DataRateBps, p.Rssi, p.Noise,
                                           p.FcsBad, p.ShortPreamble, p.ShortGuardInterval, p.Ht40, p.TwoGhz, p.FiveGhz, p.Cck, p.Ofdm, p.Mcs, p.SpatialStreams,
                                           p.Greenfield, p.Retransmit, p.ChannelFrequency, channel, p.ChannelWidthMHz, p.Vht, p.Antenna, p.Value26, p.Value27, p.Value28);
            }
            return pd;
        }

        /// <summary>A frame is valid unless the radio header marks its FCS bad or the FCS it carries does not match.</summary>
        public static PacketDescriptor validateFcs(PacketDescriptor pd)
        {
            // A header that marks the FCS bad makes the frame invalid without a CRC run; with no
            // FCS present and none marked bad, the frame stays valid.
            bool valid = !pd.PlcpInfo.FcsBad;
            if (valid && pd.PlcpInfo.FcsPresent)
                valid = Utility.CrcGenerator.generateCrc32(pd.PacketBytes).Item2;
            pd.IsValid = valid;
            return pd;
        }

        public static PacketDescriptor parseDataRateBps(PacketDescriptor pd)
        {
            pd.DataRateBps = pd.PlcpInfo.DataRateBps;
            return pd;
        }

        /// <summary>Sets the airtime and keeps this frame's NAV state as the channel's previous-packet state.</summary>
        public static PacketDescriptor calculateNavBasedAirTime(PacketDescriptor pd)
        {
            Tuple<uint, uint, uint> result = qualifyNbaOnThisChannel(pd);
            pd.AirTimeUs = result.Item1;
            int channel = pd.PlcpInfo.ChannelNumber;
            var state = new PreviousPacketState(channel, pd.FrameSuperType, result.Item2, result.Item3);
            // Removes this channel's earlier states and puts the new one at the head, so
            // afterwards the list holds exactly one entry for the channel.
            var others = ListModule.Filter(new NotOnChannel(channel), pd.PacketNavigation.PreviousPacketStates);
            var navigation = pd.PacketNavigation;
            pd.PacketNavigation = new PacketNavigation(navigation.IncludedLength, navigation.TotalBlockLength, navigation.OriginalPacketLength,
                                                       navigation.CapturedPacketLength, navigation.ParserOffset,
                                                       FSharpList<PreviousPacketState>.Cons(state, others));
            return pd;
        }

        [Serializable]
        internal sealed class NotOnChannel : Microsoft.FSharp.Core.FSharpFunc<PreviousPacketState, bool>
        {
            private readonly ChannelMatcher matcher;
            internal NotOnChannel(int channel) { matcher = new ChannelMatcher(channel); }
            public override bool Invoke(PreviousPacketState state) => !matcher.Invoke(state);
        }

        internal partial class PreviousPacketMatcher
        {
            public override bool Invoke(PreviousPacketState state) => state.Channel == Descriptor.PlcpInfo.ChannelNumber;
        }

        internal partial class ChannelMatcher
        {
            public override bool Invoke(PreviousPacketState state) => state.Channel == channel;
        }
    }
}
