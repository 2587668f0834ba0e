/*
 * Turns a PPI pseudo-header at the current reader position into values on a PacketDescriptor.
 * Worker.parsePpiPacket reads the fixed base header and then walks the variable fields one at a
 * time, tracking how many header bytes have been used. Each field goes to Helpers.parseField,
 * which builds a new immutable Header from the old one. Only the 802.11 common and 802.11n fields
 * change it. The finished header is copied into the descriptor, and the same reader is returned so
 * the caller can keep reading the payload after the pseudo-header.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using PacketData.Model;
using PacketData.Utility;

namespace PacketData
{
  namespace Parser
  {
    namespace PcapPpi
    {
      public static class Worker
      {
        /// <summary>
        /// The header is threaded through every step by reassignment, because each helper returns a
        /// new Header rather than changing the one it was given.
        /// </summary>
        public static Tuple<PacketDescriptor, IByteReader> parsePpiPacket(IByteReader source, PacketDescriptor pd)
        {
          PacketData.Model.Ppi.Header details = PacketData.Model.Ppi.Defaults.defaultHeader;

          ushort pseudoHeader_endAt = 0;

          details = Helpers.parseBaseHeader(source, details);
          // The running offset counts from the start of the pseudo-header, so after the base
          // header it is 8.
          pseudoHeader_endAt += PacketData.Parser.Ppi.Constants.PPI_HDR_LEN;
          // Example: details.length 32 with one common field holding 20 data bytes gives 8 + 4 +
          // 20 = 32, so the loop stops after that field.
          while (pseudoHeader_endAt < details.length)
          {
            var field = Helpers.collectField(source);
            details = Helpers.parseField(field, details);
            switch (field.fieldType)
            {
              case PacketData.Parser.Ppi.Constants.PPI_FIELD_TYPE_11N_EXTENSION:
              case PacketData.Parser.Ppi.Constants.PPI_FIELD_TYPE_11N_MAC_PHY_INFO:
                // An 11n field stops the walk by jumping the offset straight to the declared
                // header length.
                pseudoHeader_endAt = details.length;
                break;
              default:
                int nextEnd = pseudoHeader_endAt + PacketData.Parser.Ppi.Constants.PPI_FIELD_HDR_LEN + field.data.Length;
                // The sum is worked out in int and then capped, so the cast back to ushort
                // saturates at ushort.MaxValue instead of wrapping to a small offset.
                pseudoHeader_endAt = (ushort)Math.Min(nextEnd, ushort.MaxValue);
                break;
            }
            // The running offset is handed on after every field, whichever branch was taken.
            Helpers.seekToAlign(pseudoHeader_endAt, source);

          }

          pd = Helpers.populatePacketDescriptor(details, pd);
          return new Tuple<PacketDescriptor, IByteReader>(pd, source);
        }
      }

      public static partial class Helpers
      {
        /// <summary>
        /// C# evaluates arguments left to right, so the reads take byte 0 as version, the low bit
        /// of byte 1 as aligned, then a 2-byte length and a 4-byte link type. The other fields are
        /// kept from details.
        /// </summary>
        public static PacketData.Model.Ppi.Header parseBaseHeader(IByteReader source, PacketData.Model.Ppi.Header details) =>
            new PacketData.Model.Ppi.Header(
                source.ReadBytes(1, true)[0],
                (source.ReadBytes(1, true)[0] & 0x1) == 0x1,
                ByteConverters.bytesToUInt16(source.ReadBytes(2, true)),
                ByteConverters.bytesToUInt32(source.ReadBytes(4, true)),
                details.fcsPresent, details.fcsValid, details.dataRate, details.channel,
                details.antSignal, details.antNoise, details.ofdm, details.cck, details.twoGhz, details.fiveGhz,
                details.greenfield, details.retransmit, details.channel40MHz, details.shortGuard);

        /// <summary>
        /// Field types other than the common and 11n types leave the header unchanged.
        /// </summary>
        public static PacketData.Model.Ppi.Header parseField(PacketData.Model.Ppi.Field field, PacketData.Model.Ppi.Header details)
        {
          switch (field.fieldType)
          {
            case PacketData.Parser.Ppi.Constants.PPI_FIELD_TYPE_11COMMON:
              return ParseCommonField(field, details, null);
            case PacketData.Parser.Ppi.Constants.PPI_FIELD_TYPE_11N_MAC_PHY_INFO:
            case PacketData.Parser.Ppi.Constants.PPI_FIELD_TYPE_11N_EXTENSION:
              return ParseFlagsField(field, details, null);
            default:
              return details;
          }
        }

        internal static PacketData.Model.Ppi.Header ParseCommonField(PacketData.Model.Ppi.Field field, PacketData.Model.Ppi.Header details, Unit unused)
        {
          // Indexes up to 19 are read below, so shorter or missing data keeps the header as it
          // was.
          if (field.data == null || field.data.Length < 20)
          {
            return details;
          }

          ushort flags = ByteConverters.bytesToUInt16(ArrayModule.GetSubArray<byte>(field.data, 8, 2));
          bool fcsPresent = (flags & 0x1) == 0x1;
          // fcsValid is true only when bits 2 and 3 of the flags are both clear.
          bool fcsValid = (flags & 0xC) < 4;

          // The raw value is multiplied by 500. For example, 108 gives 54000, which is under the
          // cap and becomes 54,000,000 after the multiply by 1000.
          uint rateKbps = ByteConverters.bytesToUInt32(ArrayModule.GetSubArray<byte>(field.data, 10, 2)) * 500U;
          int cappedRate = rateKbps > ushort.MaxValue ? ushort.MaxValue : (int)rateKbps;
          int dataRate = 1000 * (ushort)cappedRate;

          // Bytes 12–13 give the channel, and bytes 18 and 19 are signal and noise read as signed.
          // In byte 14, bit 0x40 sets ofdm, 0x20 sets cck and 0x80 sets twoGhz; bit 0x01 of byte
          // 15 sets fiveGhz.
          return new PacketData.Model.Ppi.Header(
            details.version, details.aligned, details.length, details.linkType,
            fcsPresent, fcsValid, dataRate,
            ByteConverters.bytesToUInt16(ArrayModule.GetSubArray<byte>(field.data, 12, 2)),
            (sbyte)ArrayModule.GetSubArray<byte>(field.data, 18, 1)[0],
            (sbyte)ArrayModule.GetSubArray<byte>(field.data, 19, 1)[0],
            (field.data[14] & 0x40) == 0x40,
            (field.data[14] & 0x20) == 0x20,
            (field.data[14] & 0x80) == 0x80,
            (field.data[15] & 0x01) == 0x01,
            details.greenfield, details.retransmit, details.channel40MHz, details.shortGuard);
        }

        /// <summary>
        /// Empty data changes nothing. Otherwise byte 0 sets greenfield (0x01), channel40MHz
        /// (0x02), shortGuard (0x04) and retransmit (0x08).
        /// </summary>
        internal static PacketData.Model.Ppi.Header ParseFlagsField(PacketData.Model.Ppi.Field field, PacketData.Model.Ppi.Header details, Unit unused) =>
            field.data == null || field.data.Length < 1 ? details :
            new PacketData.Model.Ppi.Header(
                details.version, details.aligned, details.length, details.linkType,
                details.fcsPresent, details.fcsValid, details.dataRate, details.channel, details.antSignal, details.antNoise, details.ofdm, details.cck, details.twoGhz, details.fiveGhz,
                (field.data[0] & 0x01) == 0x01,
                (field.data[0] & 0x08) == 0x08,
                (field.data[0] & 0x02) == 0x02,
                (field.data[0] & 0x04) == 0x04);
      }
    }
  }
}
