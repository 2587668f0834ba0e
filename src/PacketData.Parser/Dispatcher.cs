/*
 * Detects whether a byte source holds PcapNg or Pcap capture data, then drives per-packet parsing
 * into a blocking collection and records BSSID descriptors in a shared dictionary. parse reads the
 * source metadata first, hands control to ParserSteps.ReadPackets, and closes the output
 * collection however reading ends. For each packet, ReadPackets calls back into
 * ClonePacketDescriptor, CreatePacketParser, ParsePacketFooter and RegisterBssid. The metadata's
 * packet type tag chooses between the Pcap and PcapNg variants.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Model.Exceptions;
using PacketData.Utility;
using MetadataResult = PacketData.Utility.Bindings.Result<System.Tuple<PacketData.Utility.IByteReader, PacketData.Model.PacketSourceMetadata>, string>;
using DetectionResult = PacketData.Utility.Bindings.Result<PacketData.Utility.Bindings.Result<System.Tuple<PacketData.Utility.IByteReader, PacketData.Model.PacketSourceMetadata>, string>, PacketData.Utility.IByteReader>;

namespace PacketData.Parser
{
    [Serializable, global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    public class Dispatcher
    {
        /// <summary>
        /// Blocks until parsing stops and returns the same collection it was given. Detection and
        /// parsing exceptions reach the caller, but only after the collection is marked complete.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[]
        {
            1, 
            3
        })]
        public BlockingCollection<PacketDescriptor> parse(IByteReader source, BlockingCollection<PacketDescriptor> packetDescriptors, ConcurrentDictionary<ulong, BssidDescriptor> bssidDescriptors, CancellationTokenSource cancellationTokenSource)
        {
            try
            {
                // Detection happens before any packet is read, so an unrecognized source throws
                // here with nothing added.
                PacketSourceMetadata sourceMetadata = this.ReadSourceMetadata(source);
                ParserSteps.ReadPackets(this, source, packetDescriptors, cancellationTokenSource, bssidDescriptors, sourceMetadata, new PacketDescriptor());
            }
            finally
            {
                // Completing in finally lets consumers blocking on the collection finish even when
                // detection or parsing throws or cancellation stops the loop.
                packetDescriptors.CompleteAdding();
            }
            return packetDescriptors;
        }

        /// <summary>
        /// Runs the PcapNg detector first and routes its outcome through Bindings.bindOnFail with
        /// the Pcap detector. It returns only the metadata half of the successful pair and drops
        /// the reader it came with.
        /// </summary>
        internal PacketSourceMetadata ReadSourceMetadata(IByteReader source)
        {
            FSharpFunc<IByteReader, DetectionResult> second = FSharpFunc<IByteReader, DetectionResult>.FromConverter(stream => Pcap.populateMetadataIfValid(stream));
            FSharpFunc<DetectionResult, DetectionResult> first = FSharpFunc<DetectionResult, DetectionResult>.FromConverter(successOrFailureInput => Bindings.bindOnFail<IByteReader, MetadataResult, IByteReader>(second, successOrFailureInput));
            FSharpFunc<IByteReader, DetectionResult> func = FSharpFunc<IByteReader, DetectionResult>.FromConverter(x => first.Invoke(PcapNg.populateMetadataIfValid(x)));
            MetadataResult result;
            DetectionResult value = func.Invoke(source);
            // A non-Success outer result means the source was not recognized.
            if (value is DetectionResult.Success)
            {
                result = ((DetectionResult.Success)value).Item;
            }
            else
            {
                throw new UnsupportedFileTypeException("Unrecognized file", FSharpOption<Exception>.Some(null));
            }
            MetadataResult sourceMetadataOrError = result;
            // A recognized format can still fail to produce metadata, and its Failure message
            // becomes the exception text.
            if (sourceMetadataOrError is MetadataResult.Failure)
            {
                throw new UnsupportedFileTypeException(((MetadataResult.Failure)sourceMetadataOrError).Item, FSharpOption<Exception>.Some(null));
            }
            return ((MetadataResult.Success)sourceMetadataOrError).Item.Item2;
        }

        /// <summary>
        /// Picks the footer parser from the packet type tag: tag 4 uses Pcap and tag 5 uses PcapNg.
        /// Any other tag throws UnsupportedPacketSourceTypeException before anything is read.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[]
        {
            1, 
            2
        })]
        internal Tuple<PacketDescriptor, IByteReader> ParsePacketFooter(PacketSourceMetadata metadata, PacketDescriptor parserResult, IByteReader source)
        {
            FSharpFunc<Tuple<PacketDescriptor, IByteReader>, Tuple<PacketDescriptor, IByteReader>> func;
            switch (metadata.PacketType.Tag)
            {
            case 4:
                func = FSharpFunc<Tuple<PacketDescriptor, IByteReader>, Tuple<PacketDescriptor, IByteReader>>.FromConverter(tupledArg => Pcap.parsePcapPacketFooter(tupledArg.Item1, tupledArg.Item2));
                break;
            case 5:
                func = FSharpFunc<Tuple<PacketDescriptor, IByteReader>, Tuple<PacketDescriptor, IByteReader>>.FromConverter(tupledArg => PcapNg.parsePcapNgPacketFooter(tupledArg.Item1, tupledArg.Item2));
                break;
            default:
                throw new UnsupportedPacketSourceTypeException("Unsupported source type", null);
            }
            return func.Invoke(new Tuple<PacketDescriptor, IByteReader>(parserResult, source));
        }

        /// <summary>
        /// Returns a header parser bound to the source's link types and to the descriptor it fills,
        /// with the same tag mapping as ParsePacketFooter. The reader is supplied later by the
        /// caller.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[]
        {
            1, 
            1
        })]
        internal FSharpFunc<IByteReader, Tuple<PacketDescriptor, IByteReader>> CreatePacketParser(PacketSourceMetadata metadata, PacketDescriptor parserResult)
        {
            switch (metadata.PacketType.Tag)
            {
            case 4:
            {
                FSharpList<LinkType> linkTypes = SeqModule.ToList<LinkType>(metadata.LinkTypes);
                return FSharpFunc<IByteReader, Tuple<PacketDescriptor, IByteReader>>.FromConverter(source => Pcap.parsePcapPacketHeader(linkTypes, parserResult, source));
            }
            case 5:
            {
                FSharpList<LinkType> linkTypes = SeqModule.ToList<LinkType>(metadata.LinkTypes);
                return FSharpFunc<IByteReader, Tuple<PacketDescriptor, IByteReader>>.FromConverter(source => PcapNg.parsePcapNgPacketHeader(linkTypes, parserResult, source));
            }
            default:
                throw new UnsupportedPacketSourceTypeException("Unsupported source type", null);
            }
        }

        /// <summary>
        /// Stores the descriptor only if the packet is valid and has either a nonzero BSSID or at
        /// least one supported rate. Its primary channel must also fall in 1–14 or 30–165, so 15
        /// through 29 are rejected.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[]
        {
            1, 
            1
        })]
        internal void RegisterBssid(PacketDescriptor packet, ConcurrentDictionary<ulong, BssidDescriptor> bssidDescriptors)
        {
            bool isBssidIdentifiable = packet.BssidDescriptor.Bssid != 0UL || packet.BssidDescriptor.ParsedInfo.SupportedRatesKhz.Length > 0;
            int primaryChannel = packet.BssidDescriptor.ParsedInfo.PrimaryChannel;
            bool isChannelIdentifiable = (primaryChannel > 0 && primaryChannel < 15) || (primaryChannel > 29 && primaryChannel < 166);
            bool areBasicChecksValid = packet.IsValid && isBssidIdentifiable && isChannelIdentifiable;
            if (areBasicChecksValid)
            {
                // The key packs the PLCP channel number above bit 48 and adds the BSSID below it,
                // so one BSSID seen on two channels gets two entries. For example, channel 6 with
                // BSSID 0x001122334455 gives 0x0006001122334455. This channel differs from the
                // PrimaryChannel checked above.
                ulong key = ((ulong)packet.PlcpInfo.ChannelNumber << 48) + packet.BssidDescriptor.Bssid;
                // TryAdd keeps the first descriptor stored for a key, and later duplicates are
                // ignored.
                bssidDescriptors.TryAdd(key, packet.BssidDescriptor);
            }
        }

        /// <summary>
        /// The new descriptor keeps its own fresh lengths and offset and takes over only the
        /// PreviousPacketStates list from parserResult.
        /// </summary>
        internal PacketDescriptor ClonePacketDescriptor(PacketDescriptor parserResult)
        {
            PacketDescriptor destination = new PacketDescriptor();
            FSharpList<PreviousPacketState> previousPacketStates = parserResult.PacketNavigation.PreviousPacketStates;
            PacketDescriptor packetDescriptor = destination;
            PacketNavigation packetNavigation = destination.PacketNavigation;
            packetDescriptor.PacketNavigation = new PacketNavigation(packetNavigation.IncludedLength, packetNavigation.TotalBlockLength, packetNavigation.OriginalPacketLength, packetNavigation.CapturedPacketLength, packetNavigation.ParserOffset, previousPacketStates);
            return destination;
        }
    }
}
