/*
 * Reads the classic pcap container. populateMetadataIfValid checks the magic and reads the global
 * header once per file. Then, for each record, parsePcapPacketHeader sets the timestamp and
 * navigation and hands off to a radio-header parser by link type, and parsePcapPacketFooter skips
 * what that parsing left unread. A Failure carrying the reader means the file is not pcap.
 */
using System;
using Microsoft.FSharp.Collections;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Model.Exceptions;
using PacketData.Model.Pcap.Header;
using PacketData.Utility;
using static PacketData.Utility.Bindings;

namespace PacketData.Parser
{
    /// <summary>The classic pcap container: a 24-byte global header, then 16-byte record headers.</summary>
    public static class Pcap
    {
        private const uint Magic = 0xA1B2C3D4U;
        private const uint SwappedMagic = 0xD4C3B2A1U;
        private const int RecordHeaderLength = 16;

        public static Result<Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader> populateMetadataIfValid(IByteReader stream)
        {
            // The magic is peeked rather than read, so a Failure hands back the reader still at
            // its start.
            byte[] magicBytes = stream.PeekBytes(4, false);
            if (magicBytes.Length < 4)
                return Result<Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader>.NewFailure(stream);
            // BitConverter uses the host's byte order: on a little-endian host, file bytes D4 C3
            // B2 A1 read as Magic and mark a little-endian file.
            uint magic = BitConverter.ToUInt32(magicBytes, 0);
            EndiannessType endianness;
            if (magic == Magic)
                endianness = EndiannessType.LittleEndian;
            else if (magic == SwappedMagic)
                endianness = EndiannessType.BigEndian;
            else
                return Result<Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader>.NewFailure(stream);

            // Set before the reads below so they use the file's byte order. The first read takes
            // the magic again, so the seven reads cover all 24 header bytes.
            stream.Endianness = endianness;
            var header = new GlobalHeader(ByteConverters.bytesToUInt32(stream.ReadBytes(4, true)),
                                          ByteConverters.bytesToUInt16(stream.ReadBytes(2, true)),
                                          ByteConverters.bytesToUInt16(stream.ReadBytes(2, true)),
                                          ByteConverters.bytesToUInt32(stream.ReadBytes(4, true)),
                                          ByteConverters.bytesToUInt32(stream.ReadBytes(4, true)),
                                          ByteConverters.bytesToUInt32(stream.ReadBytes(4, true)),
                                          ByteConverters.bytesToUInt32(stream.ReadBytes(4, true)));
            var linkTypes = FSharpList<LinkType>.Cons((LinkType)header.DataLinkType, FSharpList<LinkType>.Empty);
            var metadata = new PacketSourceMetadata(PacketSourceType.Pcap, endianness, linkTypes);
            return Result<Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader>.NewSuccess(
                Result<Tuple<IByteReader, PacketSourceMetadata>, string>.NewSuccess(new Tuple<IByteReader, PacketSourceMetadata>(stream, metadata)));
        }

        public static Tuple<PacketDescriptor, IByteReader> parsePcapPacketHeader(FSharpList<LinkType> linkTypes, PacketDescriptor pd, IByteReader source)
        {
            byte[] bytes = source.PeekBytes(RecordHeaderLength, false);
            // At end of input the given descriptor is dropped and a default one returned, with the
            // reader unmoved.
            if (bytes.Length < RecordHeaderLength)
                return new Tuple<PacketDescriptor, IByteReader>(new PacketDescriptor(), source);
            var record = new PacketHeader(ByteConverters.bytesToUInt32(source.ReadBytes(4, true)),
                                          ByteConverters.bytesToUInt32(source.ReadBytes(4, true)),
                                          ByteConverters.bytesToUInt32(source.ReadBytes(4, true)),
                                          ByteConverters.bytesToUInt32(source.ReadBytes(4, true)));
            // Lengths above int.MaxValue cannot be cast to int, so the record counts as malformed.
            if (record.IncludedLength > int.MaxValue || record.OriginalLength > int.MaxValue)
                throw new UnsupportedFileTypeException("Malformed packet record", null);
            int capturedLength = (int)record.IncludedLength;
            // For example, 3 s and 250 µs give 3,000,250 µs.
            pd.TimestampInUs = record.TimestampSeconds * 1000000UL + record.TimestampMicroSeconds;
            // A 100-byte capture gives TotalBlockLength 116 and ParserOffset 16, the end of the
            // record header; earlier per-channel states carry over.
            pd.PacketNavigation = new PacketNavigation(capturedLength, RecordHeaderLength + capturedLength, (int)record.OriginalLength,
                                                       capturedLength, RecordHeaderLength, pd.PacketNavigation.PreviousPacketStates);

            // Only the list's first link type counts. Raw 802.11 needs no radio-header parsing,
            // Ethernet and Prism are rejected as link types, and anything else is rejected as an
            // unknown file.
            switch (linkTypes.Head)
            {
                case LinkType.Ieee80211:
                    return new Tuple<PacketDescriptor, IByteReader>(pd, source);
                case LinkType.RadioTap:
                    return RadioTapParser.parseRadioTapPacket(source, pd);
                case LinkType.Ppi:
                    return PcapPpi.Worker.parsePpiPacket(source, pd);
                case LinkType.Ethernet:
                case LinkType.Prism:
                    throw new UnsupportedPacketLinkTypeException("Unsupported header type", null);
                default:
                    throw new UnsupportedFileTypeException("Unknown file type", null);
            }
        }

        public static Tuple<PacketDescriptor, IByteReader> parsePcapPacketFooter(PacketDescriptor pd, IByteReader source)
        {
            // Skips from ParserOffset to TotalBlockLength; when the offset is at or past the end,
            // nothing is read.
            int remaining = pd.PacketNavigation.TotalBlockLength - pd.PacketNavigation.ParserOffset;
            if (remaining > 0)
                source.ReadBytes(remaining, false);
            return new Tuple<PacketDescriptor, IByteReader>(pd, source);
        }
    }

}
