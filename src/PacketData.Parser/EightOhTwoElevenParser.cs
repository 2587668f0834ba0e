/*
 * Parses one captured 802.11 frame from a byte reader into a PacketDescriptor, field by field in
 * wire order: frame control, duration or association id, the address and sequence fields, the
 * frame body, and a trailing FCS. Every step shares three pieces of state: the reader, a mutable
 * read counter (readCount), and a list that collects every byte consumed. The counter is compared
 * against the captured length so that no read goes past the captured bytes. Because the reader and
 * counter advance with each call, the steps must run in the order that parse80211Packet nests
 * them. After parsing, helper steps fill in PHY type, channel, FCS validity, data rate and
 * airtime, and the parser offset is advanced by the number of bytes consumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using PacketData.Model;
using PacketData.Model.Enum;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Services;
using PacketData.Model.Exceptions;

namespace PacketData.Parser
{
    public static class EightOhTwoElevenParser
    {
        /// <summary>
        /// Size in bytes of the frame check sequence that may trail the frame.
        /// </summary>
        private const int FcsLength = 4;

        #region Static Methods
        /// <summary>
        /// Returns how many of the requested bytes can still be read without passing
        /// readableLength. For example, with readableLength 20 and readCount 18, a request for 6
        /// gives 2, and once 20 bytes have been read any request gives 0. It only computes the
        /// value and leaves readCount unchanged.
        /// </summary>
        internal static int ClampedLength(FSharpRef<int> readCount, int readableLength, int count)
        {
            int bytesLeft = readableLength - readCount.Value;
            if (bytesLeft >= count)
            {
                return count;
            }
            if (bytesLeft <= 0)
            {
                return 0;
            }
            return bytesLeft;
        }

        /// <summary>
        /// Every read in the parser goes through this method, so readCount and bytesList always
        /// advance together by the clamped amount. For example, when 2 bytes remain, a request for
        /// 6 reads 2 bytes, adds 2 to readCount, and returns a 2-byte array. Callers that decode
        /// the result therefore receive a shorter array at the end of a truncated capture.
        /// </summary>
        internal static byte[] ReadBytesInto(Utility.IByteReader source,
                                             FSharpRef<int> readCount,
                                             List<byte> bytesList,
                                             int readableLength,
                                             int count)
        {
            var bytesRead = ClampedLength(readCount, readableLength, count);
            readCount.Value = readCount.Value + bytesRead;
            var bytes = source.ReadBytes(bytesRead, true);
            bytesList.AddRange(bytes);
            return bytes;
        }

        /// <summary>
        /// Unlike ClampedLength, this throws instead of returning 0 when readCount is past
        /// readableLength. Reads are clamped, so this can only happen if readableLength itself
        /// starts below zero.
        /// </summary>
        internal static int GetRemainingLength(FSharpRef<int> readCount, int readableLength)
        {
            int bytesLeft = readableLength - readCount.Value;
            if (bytesLeft < 0)
            {
                throw new Exception("Should never happen that we are trying to read negative bytes");
            }
            return bytesLeft;
        }

        /// <summary>
        /// Gives the bytes left before a trailing FCS, so that body skipping leaves the FCS for
        /// ParseFcsAndFinish. For example, with 10 bytes left and FcsPresent set the result is 6;
        /// with 3 left it is 0 rather than negative; without FcsPresent it is all 10.
        /// </summary>
        internal static int GetFcsAdjustedLength(FSharpRef<int> readCount, int readableLength, PacketDescriptor pd)
        {
            int fcsLength = pd.PlcpInfo.FcsPresent ? FcsLength : 0;
            int bytesLeft = GetRemainingLength(readCount, readableLength);
            if (bytesLeft - fcsLength >= 0)
            {
                return bytesLeft - fcsLength;
            }
            return 0;
        }

        /// <summary>
        /// Consumes the rest of the frame up to, but not including, a possible FCS. The bytes are
        /// still appended to bytesList so PacketBytes stays complete. The descriptor is returned
        /// unchanged so the call can be chained.
        /// </summary>
        internal static PacketDescriptor SkipRemainingBytes(Utility.IByteReader source,
                                                            FSharpRef<int> readCount,
                                                            List<byte> bytesList,
                                                            int readableLength,
                                                            PacketDescriptor pd)
        {
            var bytesRead = GetFcsAdjustedLength(readCount, readableLength, pd);
            ReadBytesInto(source, readCount, bytesList, readableLength, bytesRead);
            return pd;
        }

        /// <summary>
        /// Builds a closure over the already decoded frame-control word and turns its low eight
        /// bits into the eight FrameControlFlags values, bit 0 first in constructor order. For
        /// example, 0x0003 sets only the first two flags.
        /// </summary>
        internal static Func<PacketDescriptor, PacketDescriptor> CreateFrameControlParser(ushort frameControl)
        {
            return pd =>
            {
                pd.FrameControlFlags = new FrameControlFlags( (frameControl & (1 << 0)) > 0,
                                                              (frameControl & (1 << 1)) > 0,
                                                              (frameControl & (1 << 2)) > 0,
                                                              (frameControl & (1 << 3)) > 0,
                                                              (frameControl & (1 << 4)) > 0,
                                                              (frameControl & (1 << 5)) > 0,
                                                              (frameControl & (1 << 6)) > 0,
                                                              (frameControl & (1 << 7)) > 0 );
                return pd;
            };
        }

        /// <summary>
        /// Reads the two frame-control bytes and reverses them before conversion, unlike the other
        /// 16-bit fields below, which are converted without reversing. After the reversal the
        /// version, type and subtype come from bits 8-9, 10-11 and 12-15, and the flags come from
        /// the low byte.
        /// </summary>
        internal static PacketDescriptor ParseFrameControl(Utility.IByteReader source,
                                                           FSharpRef<int> readCount,
                                                           List<byte> bytesList,
                                                           int readableLength,
                                                           PacketDescriptor pd)
        {
            var bytes = ReadBytesInto(source, readCount, bytesList, readableLength, 2).Reverse().ToArray();
            ushort frameControl = Utility.ByteConverters.bytesToUInt16(bytes);
            pd.ProtocolVersion = (ushort)((frameControl & 0x0300) >> 8);
            pd.FrameType = (FrameType)((frameControl >> 10) & 0x03);
            pd.FrameSubType = (FrameSubType)((frameControl >> 12) & 0x0F);
            // Packs type and subtype into one value so later switches can test both at once. For
            // example, type 2 with subtype 8 gives (2 << 4) | 8 = 40.
            pd.FrameSuperType = (FrameSuperType)(((int)pd.FrameType << 4) | (int)pd.FrameSubType);
            return CreateFrameControlParser(frameControl)(pd);
        }

        /// <summary>
        /// The two bytes after frame control are stored as AssociationId for a PS-Poll frame and as
        /// Duration for every other frame. This step also decides whether any later address,
        /// sequence or body parsing happens.
        /// </summary>
        internal static PacketDescriptor ParseDurationOrAssociationId(Utility.IByteReader source,
                                                                      FSharpRef<int> readCount,
                                                                      FSharpRef<bool> parseAddresses,
                                                                      List<byte> bytesList,
                                                                      int readableLength,
                                                                      PacketDescriptor pd)
        {
            switch(pd.FrameSuperType)
            {
                case FrameSuperType.Control_PsPoll:
                    pd.AssociationId = Utility.ByteConverters.bytesToUInt16(ReadBytesInto(source, readCount, bytesList, readableLength, 2));
                    break;
                default:
                    pd.Duration = Utility.ByteConverters.bytesToUInt16(ReadBytesInto(source, readCount, bytesList, readableLength, 2));
                    break;
            }

            // Shared flag read by ParseAddressesAndSequence and ParseFrameBody; a Reserved frame
            // type turns off all further field parsing, leaving its bytes to ParseFcsAndFinish.
            parseAddresses.Value = pd.FrameType != FrameType.Reserved;

            // Values with the top bit set are not durations
            if(pd.Duration > 32767)
            {
                // For a PS-Poll this check applies to whatever Duration the descriptor already
                // held, since this step did not overwrite it.
                pd.Duration = 0;
            }
            return pd;
        }

        /// <summary>
        /// Consumes six bytes, reverses them and converts them to a 64-bit value; a truncated
        /// capture yields a shorter array here.
        /// </summary>
        internal static ulong ReadMacAddress(Utility.IByteReader source,
                                             FSharpRef<int> readCount,
                                             List<byte> bytesList,
                                             int readableLength)
        {
            var bytes = ReadBytesInto(source, readCount, bytesList, readableLength, 6).Reverse().ToArray();
            return Utility.ByteConverters.bytesToUInt64(bytes);
        }

        /// <summary>
        /// Address 1 is read for every frame type that reaches this point. MacAddresses is rebuilt
        /// with the other three addresses carried over, because each address is replaced by
        /// constructing a new MacAddresses.
        /// </summary>
        internal static PacketDescriptor ParseAddress1(Utility.IByteReader source,
                                                       FSharpRef<int> readCount,
                                                       List<byte> bytesList,
                                                       int readableLength,
                                                       PacketDescriptor pd)
        {
            var addresses = pd.MacAddresses;
            pd.MacAddresses = new MacAddresses(ReadMacAddress(source, readCount, bytesList, readableLength),
                                               addresses.Address2,
                                               addresses.Address3,
                                               addresses.Address4);
            return pd;
        }

        /// <summary>
        /// CTS, ACK and the Reserved23 control subtype carry no second address, so no bytes are
        /// read for them and Address2 keeps its previous value.
        /// </summary>
        internal static PacketDescriptor ParseAddress2(Utility.IByteReader source,
                                                       FSharpRef<int> readCount,
                                                       List<byte> bytesList,
                                                       int readableLength,
                                                       PacketDescriptor pd)
        {
            switch(pd.FrameSuperType)
            {
                case FrameSuperType.Control_Reserved23:
                case FrameSuperType.Control_Cts:
                case FrameSuperType.Control_Ack:
                    break;
                default:
                    var addresses = pd.MacAddresses;
                    pd.MacAddresses = new MacAddresses(addresses.Address1,
                                                       ReadMacAddress(source, readCount, bytesList, readableLength),
                                                       addresses.Address3,
                                                       addresses.Address4);
                    break;
            }
            return pd;
        }

        /// <summary>
        /// The third address is read only if a second address was seen (non-zero) or the frame is a
        /// beacon or probe request. A frame whose Address2 step was skipped therefore gets no
        /// Address3 unless Address2 was already non-zero.
        /// </summary>
        internal static PacketDescriptor ParseAddress3(Utility.IByteReader source,
                                                       FSharpRef<int> readCount,
                                                       List<byte> bytesList,
                                                       int readableLength,
                                                       PacketDescriptor pd)
        {
            bool mayHaveAddress3 = pd.MacAddresses.Address2 > 0 ||
                                   pd.FrameSuperType == FrameSuperType.Management_Beacon ||
                                   pd.FrameSuperType == FrameSuperType.Management_ProbeRequest;
            if(mayHaveAddress3)
            {
                // The listed control and data-without-payload super types stop after address 2;
                // every other super type, including the two named management cases, falls through
                // to the default read.
                switch(pd.FrameSuperType)
                {
                    case FrameSuperType.Control_BlockAckReq:
                    case FrameSuperType.Control_BlockAck:
                    case FrameSuperType.Control_PsPoll:
                    case FrameSuperType.Control_Rts:
                    case FrameSuperType.Control_CfEnd:
                    case FrameSuperType.Control_CfEndCf2:
                    case FrameSuperType.Data_CfAck:
                    case FrameSuperType.Data_CfPoll:
                        break;
                    case FrameSuperType.Management_ProbeResponse:
                    case FrameSuperType.Management_Beacon:
                    default:
                        var addresses = pd.MacAddresses;
                        pd.MacAddresses = new MacAddresses(addresses.Address1,
                                                           addresses.Address2,
                                                           ReadMacAddress(source, readCount, bytesList, readableLength),
                                                           addresses.Address4);
                        break;
                }
            }
            return pd;
        }

        /// <summary>
        /// Control frames have no sequence field, so nothing is consumed for them. The 16-bit value
        /// is split into its low 4 bits and the remaining upper 12 bits. For example, 0x1234 gives
        /// 4 and 0x123.
        /// </summary>
        internal static PacketDescriptor ParseSequenceControl(Utility.IByteReader source,
                                                              FSharpRef<int> readCount,
                                                              List<byte> bytesList,
                                                              int readableLength,
                                                              PacketDescriptor pd)
        {
            if(pd.FrameType != FrameType.Control)
            {
                var bytes = ReadBytesInto(source, readCount, bytesList, readableLength, 2);
                var bytesConverted = Utility.ByteConverters.bytesToUInt16(bytes);
                pd.SequenceControl = new SequenceControl((uint)(bytesConverted & 0x0F),
                                                         (uint)(bytesConverted >> 4));
            }
            return pd;
        }

        /// <summary>
        /// A fourth address is read only when both ToDs and FromDs are set on a data frame.
        /// </summary>
        internal static PacketDescriptor ParseAddress4(Utility.IByteReader source,
                                                       FSharpRef<int> readCount,
                                                       List<byte> bytesList,
                                                       int readableLength,
                                                       PacketDescriptor pd)
        {
            if(pd.FrameControlFlags.ToDs &&
               pd.FrameControlFlags.FromDs &&
               pd.FrameType == FrameType.Data)
            {
                var addresses = pd.MacAddresses;
                pd.MacAddresses = new MacAddresses(addresses.Address1,
                                                   addresses.Address2,
                                                   addresses.Address3,
                                                   ReadMacAddress(source, readCount, bytesList, readableLength));
            }
            return pd;
        }

        /// <summary>
        /// Runs the address and sequence steps in wire order: address 1, 2, 3, sequence control,
        /// then address 4. The innermost call runs first, so each step sees the reader positioned
        /// after the previous field. The whole block is skipped when parseAddresses is false.
        /// </summary>
        internal static PacketDescriptor ParseAddressesAndSequence(Utility.IByteReader source,
                                                                   FSharpRef<int> readCount,
                                                                   FSharpRef<bool> parseAddresses,
                                                                   List<byte> bytesList,
                                                                   int readableLength,
                                                                   PacketDescriptor pd)
        {
            if(parseAddresses.Value)
            {
                return ParseAddress4(source, readCount, bytesList, readableLength,
                       ParseSequenceControl(source, readCount, bytesList, readableLength,
                       ParseAddress3(source, readCount, bytesList, readableLength,
                       ParseAddress2(source, readCount, bytesList, readableLength,
                       ParseAddress1(source, readCount, bytesList, readableLength, pd)))));
            }
            return pd;
        }

        /// <summary>
        /// Decodes the 16-bit block-ack control field: bits 0, 1 and 2 become three flags and the
        /// top four bits become the last value. For example, 0xF005 gives true, false, true and 15.
        /// </summary>
        internal static PacketDescriptor ParseBlockAckControl(Utility.IByteReader source,
                                                              FSharpRef<int> readCount,
                                                              List<byte> bytesList,
                                                              int readableLength,
                                                              PacketDescriptor pd)
        {
            var bytes = ReadBytesInto(source, readCount, bytesList, readableLength, 2);
            var bytesConverted = Utility.ByteConverters.bytesToUInt16(bytes);
            var blockAckControl = new BlockAckControl((bytesConverted & (1 << 0)) == (1 << 0),
                                                      (bytesConverted & (1 << 1)) == (1 << 1),
                                                      (bytesConverted & (1 << 2)) == (1 << 2),
                                                      (uint) (bytesConverted >> 12));
            pd.BlockAckControl = blockAckControl;
            return pd;
        }

        /// <summary>
        /// Reads a 2-byte QoS field only when isQos is set; otherwise nothing is consumed and
        /// QosControl is left as it was.
        /// </summary>
        internal static PacketDescriptor ParseQosControl(Utility.IByteReader source,
                                                         FSharpRef<int> readCount,
                                                         List<byte> bytesList,
                                                         int readableLength,
                                                         bool isQos,
                                                         PacketDescriptor pd)
        {
            if(isQos)
            {
                var bytes = ReadBytesInto(source, readCount, bytesList, readableLength, 2);
                pd.QosControl = Utility.ByteConverters.bytesToUInt16(bytes);
            }
            return pd;
        }

        /// <summary>
        /// Reads a 4-byte HT control field only when isHt is set. ParseFrameBody sets isHt only for
        /// QoS data frames with the Order flag, so it always follows the QoS field.
        /// </summary>
        internal static PacketDescriptor ParseHtControl(Utility.IByteReader source,
                                                        FSharpRef<int> readCount,
                                                        List<byte> bytesList,
                                                        int readableLength,
                                                        bool isHt,
                                                        PacketDescriptor pd)
        {
            if(isHt)
            {
                var bytes = ReadBytesInto(source, readCount, bytesList, readableLength, 4);
                pd.HtControl = Utility.ByteConverters.bytesToUInt32(bytes);
            }
            return pd;
        }

        /// <summary>
        /// Consumes the 12 bytes of fixed beacon and probe-response fields without decoding them,
        /// so that the information elements that follow start at the reader position.
        /// </summary>
        internal static PacketDescriptor SkipFixedFields(Utility.IByteReader source,
                                                         FSharpRef<int> readCount,
                                                         List<byte> bytesList,
                                                         int readableLength,
                                                         PacketDescriptor pd)
        {
            ReadBytesInto(source, readCount, bytesList, readableLength, 12);
            return pd;
        }

        internal static PacketDescriptor ParseBeaconBody(Utility.IByteReader source,
                                                         FSharpRef<int> readCount,
                                                         List<byte> bytesList,
                                                         int readableLength,
                                                         PacketDescriptor pd)
        {
            var updatedPd = SkipFixedFields(source, readCount, bytesList, readableLength, pd);
            // Takes the privacy bit from the second-last collected byte, which after a full
            // 12-byte skip is the earlier of the final two fixed bytes. If the skip was clamped,
            // the byte examined is whatever was last appended. With fewer than two collected
            // bytes, privacy is false.
            bool privacy = bytesList.Count >= 2 && (bytesList[bytesList.Count - 2] & 0x10) != 0;

            // Pull out the information elements
            var bytes = ReadBytesInto(source, readCount, bytesList, readableLength,
                                      GetFcsAdjustedLength(readCount, readableLength, updatedPd));
            // All information-element parsers work on the same byte array, which stops before any
            // FCS because the length came from GetFcsAdjustedLength.
            var ssid = IEParser.ParseSsid(bytes);
            var isWpsPresent = IEParser.ParseWpsPresent(bytes);

            var phySettings = IEParser.Parse(bytes);
            var channelWidthInMHz = 0;
            // Maps the parsed width to megahertz. The 80+80 case is stored as the number 8080, and
            // any width not listed here stays 0.
            switch(phySettings.ItsChannelWidth)
            {
                case ChannelWidthSupport.Twenty:
                    channelWidthInMHz = 20;
                    break;
                case ChannelWidthSupport.Forty:
                    channelWidthInMHz = 40;
                    break;
                case ChannelWidthSupport.Eighty:
                    channelWidthInMHz = 80;
                    break;
                case ChannelWidthSupport.OneSixty:
                    channelWidthInMHz = 160;
                    break;
                case ChannelWidthSupport.EightyY80:
                    channelWidthInMHz = 8080;
                    break;
            }
            var doubleRates = phySettings.ItsSupportedRates;
            var lengthOfDoubleRates = doubleRates.Count;
            // Two bytes per supported rate, filled below.
            var arrayOfBytes = new byte[2 * lengthOfDoubleRates];


            for(int j = 0; j <lengthOfDoubleRates; j++)
            {
                // Each rate is multiplied by 1000 and stored high byte first. For example, 5.5
                // becomes 5500 = 0x157C and is stored as 0x15, 0x7C. A rate must be at most 65.535
                // for the product to fit a ushort.
                ushort rateInKbps = (ushort)(doubleRates[j] * 1000.0);
                arrayOfBytes[j * 2] = (byte)((rateInKbps >> 8) & 0xFF);
                arrayOfBytes[j*2+1] = (byte)(rateInKbps & 0xFF);
            }

            // The BSSID is taken from address 2 of the frame, so it depends on ParseAddress2
            // having run.
            var bssidDescriptor = new BssidDescriptor(updatedPd.MacAddresses.Address2);
            // ParsedInfo is rebuilt rather than modified. Fields not known here are copied from
            // the fresh descriptor, and the width, channels, flags, device name and rate bytes
            // come from the parsed elements. The primary channel uses the underlying primary
            // channel when that value is marked valid.
            bssidDescriptor.ParsedInfo = new BeaconInfo(bssidDescriptor.ParsedInfo.Timestamp,
                    bssidDescriptor.ParsedInfo.Interval,
                    bssidDescriptor.ParsedInfo.Capabilities,
                    bssidDescriptor.ParsedInfo.PhyUnknown,
                    bssidDescriptor.ParsedInfo.PhyDsss,
                    bssidDescriptor.ParsedInfo.PhyOfdm,
                    bssidDescriptor.ParsedInfo.PhyHrdsss,
                    bssidDescriptor.ParsedInfo.PhyErp,
                    bssidDescriptor.ParsedInfo.PhyHt,
                    bssidDescriptor.ParsedInfo.PhyVht,
                    bssidDescriptor.ParsedInfo.PhyNone,
                    channelWidthInMHz,
                    (int)(phySettings.ItsUnderlyingPrimaryChannelValid ? phySettings.ItsUnderlyingPrimaryChannel : phySettings.ItsPrimaryChannel),
                    (int)phySettings.ItsSecondaryChannel,
                    phySettings.ItsSecondaryChannelValid,
                    phySettings.ItsProtectionEnabledFlag,
                    phySettings.ItsDeviceName,
                    phySettings.ItsBroadcastBufferedFramesFlag,
                    phySettings.ItsDataBufferedFramesFlag,
                    arrayOfBytes);

            var temp = phySettings.ItsSecurityAuthentication;
            bssidDescriptor.Essid = ssid;
            bssidDescriptor.RawInformationElements = bytes;
            bssidDescriptor.Wep = privacy;

            // WPA and WPA2 are set from a single authentication value, so at most one of them can
            // be true for a given frame.
            Func<WlanAuthentication, bool> tempTest1 = temp_ => temp_ == WlanAuthentication.WPA_Enterprise || temp_ == WlanAuthentication.WPA_PreShared;

            bssidDescriptor.Wpa = tempTest1(temp);

            Func<WlanAuthentication, bool> tempTest2 = temp_ => temp_ == WlanAuthentication.WPA_2_Enterprise || temp_ == WlanAuthentication.WPA_2_PreShared;

            bssidDescriptor.Wpa2 = tempTest2(temp);
            bssidDescriptor.Wps = isWpsPresent;

            updatedPd.BssidDescriptor = bssidDescriptor;

            return updatedPd;
        }

        /// <summary>
        /// Selects the body handling from the frame type once the header fields are done.
        /// Management frames get beacon parsing or a skip, control frames get block-ack handling,
        /// and data frames get their QoS and HT fields. Each branch that reads the body stops
        /// before a possible FCS.
        /// </summary>
        internal static PacketDescriptor ParseFrameBody(Utility.IByteReader source,
                                                        FSharpRef<int> readCount,
                                                        FSharpRef<bool> parseAddresses,
                                                        List<byte> bytesList,
                                                        int readableLength,
                                                        PacketDescriptor pd)
        {
            // Only Reserved7 and the two block-ack control subtypes consume anything here. Any
            // other control frame is returned untouched, and its remaining bytes are left for
            // ParseFcsAndFinish.
            Func<PacketDescriptor, PacketDescriptor> subtypeFieldParser = frame =>
                {
                    switch(frame.FrameSubType)
                    {
                        case FrameSubType.Control_Reserved7:
                            return SkipRemainingBytes(source, readCount, bytesList, readableLength, frame);
                        case FrameSubType.Control_BlockAckReq:
                        case FrameSubType.Control_BlockAck:
                            return SkipRemainingBytes(source, readCount, bytesList, readableLength,
                                   ParseBlockAckControl(source, readCount, bytesList, readableLength, frame));
                        default:
                            return frame;
                    }
                };
            Func<PacketDescriptor, PacketDescriptor> qosFieldParser = frame =>
                {
                    // Subtype values above 7 are treated as QoS data subtypes. The HT control
                    // field is only considered when the Order flag is set on such a frame.
                    bool isQos = (int)frame.FrameSubType > 7;
                    var isHt = frame.FrameControlFlags.Order ? isQos : false;
                    return SkipRemainingBytes(source, readCount, bytesList, readableLength,
                           ParseHtControl(source, readCount, bytesList, readableLength, isHt,
                           ParseQosControl(source, readCount, bytesList, readableLength, isQos, frame)));
                };
            // Beacons and probe responses get their elements parsed. Probe requests and all other
            // management subtypes are skipped up to the FCS.
            Func<PacketDescriptor, PacketDescriptor> frameBodyParser = frame =>
                {
                    switch(frame.FrameSubType)
                    {
                        case FrameSubType.Management_ProbeRequest:
                            return SkipRemainingBytes(source, readCount, bytesList, readableLength, frame);
                        case FrameSubType.Management_ProbeResponse:
                        case FrameSubType.Management_Beacon:
                            return ParseBeaconBody(source, readCount, bytesList, readableLength, frame);
                        default:
                            return SkipRemainingBytes(source, readCount, bytesList, readableLength, frame);
                    }
                };

            if(parseAddresses.Value)
            {
                Func<PacketDescriptor, PacketDescriptor> parser;
                switch(pd.FrameType)
                {
                    case FrameType.Management:
                        parser = frameBodyParser;
                        break;
                    case FrameType.Control:
                        parser = subtypeFieldParser;
                        break;
                    case FrameType.Data:
                        parser = qosFieldParser;
                        break;
                    default:
                        // parseAddresses is false for Reserved frames, so this branch is reached
                        // only for a type value outside the four handled ones.
                        throw new Parse80211Exception("Invalid Frame Type", null);
                }
                return parser(pd);
            }
            return pd;
        }

        /// <summary>
        /// The FCS is read only when exactly four bytes remain and the capture says an FCS is
        /// present. For example, with 10 bytes left no FCS is stored. Any leftover bytes are then
        /// consumed so the reader ends at the captured length and bytesList holds the whole frame.
        /// </summary>
        internal static PacketDescriptor ParseFcsAndFinish(Utility.IByteReader source,
                                                           FSharpRef<int> readCount,
                                                           List<byte> bytesList,
                                                           int readableLength,
                                                           PacketDescriptor pd)
        {
            bool hasFcsAtTail = GetRemainingLength(readCount, readableLength) == FcsLength;
            if(pd.PlcpInfo.FcsPresent && hasFcsAtTail)
            {
                pd.FCS = Utility.ByteConverters.bytesToUInt32(ReadBytesInto(source, readCount, bytesList, readableLength, FcsLength));
            }
            ReadBytesInto(source, readCount, bytesList, readableLength, GetRemainingLength(readCount, readableLength));
            return pd;
        }

        /// <summary>
        /// Entry point. It parses the frame starting at the reader's current position, limited to
        /// the captured packet length, and returns the updated descriptor together with the same
        /// reader, now advanced past the frame.
        /// </summary>
        public static Tuple<PacketDescriptor, Utility.IByteReader> parse80211Packet(PacketDescriptor packetDescriptor,
                                                                                    Utility.IByteReader source)
        {
            // Fresh shared state for this frame. The counter starts at zero, and address parsing
            // is on until ParseDurationOrAssociationId decides otherwise.
            var readCount = new FSharpRef<int>(0);
            var parseAddresses = new FSharpRef<bool>(true);
            var bytesList = new List<byte>();
            int readableLength = packetDescriptor.PacketNavigation.CapturedPacketLength;

            // The nested calls run innermost first: frame control, duration, addresses, body, PHY
            // type, channel, then FCS and remaining bytes. Each step relies on the reader position
            // the previous one left.
            var updatedDescriptor =
                ParseFcsAndFinish(source, readCount, bytesList, readableLength,
                EightOhTwoElevenHelper.parseChannel(
                EightOhTwoElevenHelper.parsePhyType(
                ParseFrameBody(source, readCount, parseAddresses, bytesList, readableLength,
                ParseAddressesAndSequence(source, readCount, parseAddresses, bytesList, readableLength,
                ParseDurationOrAssociationId(source, readCount, parseAddresses, bytesList, readableLength,
                ParseFrameControl(source, readCount, bytesList, readableLength, packetDescriptor)))))));

            // PacketBytes must be set before the following steps, since validateFcs receives the
            // descriptor that carries them.
            updatedDescriptor.PacketBytes = bytesList.ToArray();

            var temp = EightOhTwoElevenHelper.calculateNavBasedAirTime(
                       EightOhTwoElevenHelper.parseDataRateBps(
                       EightOhTwoElevenHelper.validateFcs(updatedDescriptor)));

            var navigation = temp.PacketNavigation;
            // Only ParserOffset changes. It is advanced by the number of bytes collected for this
            // frame, and every other navigation value is copied over.
            temp.PacketNavigation = new PacketNavigation(navigation.IncludedLength,
                                                         navigation.TotalBlockLength,
                                                         navigation.OriginalPacketLength,
                                                         navigation.CapturedPacketLength,
                                                         temp.PacketNavigation.ParserOffset + bytesList.Count,
                                                         navigation.PreviousPacketStates);

            return new Tuple<PacketDescriptor, Utility.IByteReader>(temp, source);
        }
        #endregion
    }
}
