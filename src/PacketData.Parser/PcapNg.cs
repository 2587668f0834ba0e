/*
 * Recognises a pcapng capture, reads its section header and interface description blocks into a
 * PacketSourceMetadata, and later parses the per-packet block header. populateMetadataIfValid
 * checks the leading four bytes and hands the reader to ReadMetadata. ReadMetadata chains, through
 * bindOnSuccess, four stages in a fixed order: read the section header, check its trailing length,
 * set endianness from the magic number, then collect one link type per interface block. For each
 * packet, parsePcapNgPacketHeader skips to an enhanced packet block, and ParseLinkHeader uses the
 * interface id to pick a link type from that collected list and dispatch to a link-layer parser.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Model.Exceptions;
using PacketData.Model.PcapNg.Header;
using PacketData.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using static PacketData.Utility.Bindings;

namespace PacketData.Parser
{
    public static partial class PcapNg
    {
        /// <summary>
        /// Reads the 20 bytes that follow the already-consumed block type and returns them as a
        /// SectionHeaderBlock beside the untouched reader and state; it always returns Success.
        /// </summary>
        internal static Result<Tuple<IByteReader, TState, SectionHeaderBlock>, TError> ReadSectionHeader<TState, TError>(Tuple<IByteReader, TState> tupledArg)
        {
            IByteReader stream;
            var t = tupledArg.Item1;
            var u = tupledArg.Item2;
            var bytes = t.ReadBytes(20, false);
            // Fields are taken at offsets 0, 4, 8, 10 and 12 of the 20 bytes. The final 24U equals
            // these 20 bytes plus the 4-byte block type that populateMetadataIfValid consumed
            // earlier.
            var item = new SectionHeaderBlock(BlockType.SectionHeaderBlock, BitConverter.ToUInt32(bytes, 0), BitConverter.ToUInt32(bytes, 4), BitConverter.ToUInt16(bytes, 8), BitConverter.ToUInt16(bytes, 10), BitConverter.ToUInt64(bytes, 12), 24U);

            stream = t;
            return Result<Tuple<IByteReader, TState, SectionHeaderBlock>, TError>.NewSuccess(new Tuple<IByteReader, TState, SectionHeaderBlock>(stream, u, item));
        }

        /// <summary>
        /// Wraps a block length in a curried matcher: first the fixed bytes already read, then the
        /// reader whose trailing length copy is checked.
        /// </summary>
        internal static FSharpFunc<uint, FSharpFunc<IByteReader, FSharpOption<Unit>>> MakeBlockLengthMatcher(uint blockLength)
        {
            return new PcapNg.BlockLengthMatcher(blockLength);
        }

        /// <summary>
        /// Returns the stage that checks a section header's trailing length against the length
        /// stored in the block.
        /// </summary>
        internal static FSharpFunc<Tuple<TReader, TState, SectionHeaderBlock>, Result<Tuple<TReader, TState, SectionHeaderBlock>, string>> SectionHeaderValidatorFactory<TReader, TState>()
          where TReader : IByteReader
        {
            return new PcapNg.SectionHeaderValidator<TReader, TState>();
        }

        /// <summary>
        /// Returns the stage that checks an interface description block's trailing length; the
        /// section header check works the same way.
        /// </summary>
        internal static FSharpFunc<Tuple<TReader, InterfaceDescriptionBlock>, Result<Tuple<TReader, InterfaceDescriptionBlock>, string>> InterfaceDescriptionValidatorFactory<TReader>()
          where TReader : IByteReader
        {
            return new PcapNg.InterfaceDescriptionValidator<TReader>();
        }

        /// <summary>
        /// Consumes one interface description block header, block type included, and always returns
        /// Success with the same reader.
        /// </summary>
        internal static Result<Tuple<IByteReader, InterfaceDescriptionBlock>, TError> ReadInterfaceDescription<TError>(IByteReader stream)
        {
            // C# evaluates arguments left to right, so the reads run in order: 4, 4, 2, 2 and 4
            // bytes, 16 in all. That total is the base length InterfaceDescriptionValidator passes
            // to the matcher.
            var item = new InterfaceDescriptionBlock((BlockType)BitConverter.ToInt32(stream.ReadBytes(4, true), 0), BitConverter.ToUInt32(stream.ReadBytes(4, true), 0), BitConverter.ToUInt16(stream.ReadBytes(2, true), 0), BitConverter.ToUInt16(stream.ReadBytes(2, true), 0), BitConverter.ToUInt32(stream.ReadBytes(4, true), 0));

            return Result<Tuple<IByteReader, InterfaceDescriptionBlock>, TError>.NewSuccess(new Tuple<IByteReader, InterfaceDescriptionBlock>(stream, item));
        }

        /// <summary>
        /// Reads consecutive interface description blocks for as long as the next block type equals
        /// 1, and calls onBlock once per block in file order. It returns the first validation
        /// failure, or Success once a different block type is peeked.
        /// </summary>
        internal static Result<Unit, string> ReadInterfaceDescriptions(IByteReader stream, FSharpTypeFunc typeFunc, FSharpFunc<InterfaceDescriptionBlock, Unit> onBlock)
        {
            while (true)
            {
                // Peeking leaves the reader at the start of the block, because
                // ReadInterfaceDescription reads the type field again.
                var num = ByteConverters.bytesToUInt32(stream.PeekBytes(4, true));
                if (num == 1U)
                {
                    // A fresh read-then-validate pipeline is built for each block; neither stage
                    // keeps state between blocks.
                    var binder = new PcapNg.InterfaceDescriptionBinder();

                    var pipeline = new PcapNg.InterfaceDescriptionPipeline(binder);

                    var result = pipeline.Invoke(stream);
                    if (!(result is Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string>.Failure failure))
                    {
                        var success = (Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string>.Success)result;
                        var item = success.Item.Item2;
                        // Blocks are reported only after their trailing length has matched, so the
                        // callback never sees a block that failed validation.
                        onBlock.Invoke(item);
                    }
                    else
                    {
                        // Stops at the first bad block; any blocks before it have already gone to
                        // onBlock.
                        return Result<Unit, string>.NewFailure(failure.Item);
                    }
                }
                else
                {
                    // Any other block type ends the interface section; it is left unread for the
                    // packet parser.
                    break;
                }
            }
            return Result<Unit, string>.NewSuccess(null);
        }

        /// <summary>
        /// Returns the final metadata stage, which ignores the third tuple item and reads the
        /// interface blocks.
        /// </summary>
        internal static FSharpFunc<Tuple<IByteReader, PacketSourceMetadata, TBlock>, Result<Tuple<IByteReader, PacketSourceMetadata>, string>> MetadataBinderFactory<TBlock>()
        {
            return new PcapNg.PacketSourceMetadataReader<TBlock>();
        }

        /// <summary>
        /// Runs the full metadata pipeline on a reader positioned just after the leading block
        /// type.
        /// </summary>
        internal static Result<Tuple<IByteReader, PacketSourceMetadata>, string> ReadMetadata(IByteReader stream)
        {
            var determineEndianess = new PcapNg.EndiannessDetector();
            var binder = new PcapNg.SectionHeaderBinder();

            var readHeader = new PcapNg.MetadataSectionPipeline(binder);
            // reader reads and validates the section header; determineEndianess then runs on that
            // result, and resultBinder finally reads the interface blocks.
            var pipeline = new PcapNg.EndiannessPipeline(determineEndianess, readHeader);
            var resultBinder = new PcapNg.MetadataResultBinder();
            // Starting state: endianness Unknown and no link types, both filled in by later
            // stages.
            var packetSourceMetadata = new PacketSourceMetadata(PacketSourceType.PcapNg, EndiannessType.Unknown, FSharpList<LinkType>.Empty);
            var tuple = new Tuple<IByteReader, PacketSourceMetadata>(stream, packetSourceMetadata);
            return resultBinder.Invoke(pipeline.Invoke(tuple));
        }

        /// <summary>
        /// The outer Result says whether the stream looks like pcapng at all; the inner Result says
        /// whether its metadata then parsed. The outer Failure returns the reader with nothing
        /// consumed, so the caller can try another format on it.
        /// </summary>
        public static Result<Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader> populateMetadataIfValid(IByteReader stream)
        {
            // Peek rather than read, so a stream that fails this check is left at its original
            // position.
            if (BitConverter.ToInt32(stream.PeekBytes(4, false), 0) != 168627466)
                return Result<Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader>.NewFailure(stream);
            // Only on a match are the four bytes consumed, leaving ReadSectionHeader at the next
            // field.
            stream.ReadBytes(4, false);
            return Result<Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader>.NewSuccess(ReadMetadata(stream));
        }

        /// <summary>
        /// Reads the fixed fields of an enhanced packet block, bounds-checks them, records
        /// timestamp and navigation data on pd, then hands the reader to the link-layer parser
        /// chosen by the packet's interface. The unit argument is not used.
        /// </summary>
        internal static Tuple<PacketDescriptor, IByteReader> ParseLinkHeader(IEnumerable<LinkType> linkTypes, PacketDescriptor pd, IByteReader source, Unit unit)
        {
            // The block type was only peeked by the caller, so this read passes 4 as its second
            // argument before taking the block length.
            var blockLengthValue = ByteConverters.bytesToUInt32(source.ReadBytes(4, 4, true));
            var interfaceIdValue = ByteConverters.bytesToUInt32(source.ReadBytes(4, true));
            var timestampHigh = source.ReadBytes(4, true);
            var timestampLow = source.ReadBytes(4, true);
            var capturedLengthValue = ByteConverters.bytesToUInt32(source.ReadBytes(4, true));
            var originalLengthValue = ByteConverters.bytesToUInt32(source.ReadBytes(4, true));
            // Capped lengths keep the later int casts non-negative. Because capturedLength may not
            // exceed blockLength, it also fits an int; for example blockLength 100 with
            // capturedLength 120 is rejected.
            if (blockLengthValue > int.MaxValue || capturedLengthValue > blockLengthValue || originalLengthValue > int.MaxValue)
                throw new UnsupportedFileTypeException("Malformed packet block", null);
            // interfaceId indexes the link types in the order their interface blocks were read.
            // With two interfaces, ids 0 and 1 pass and id 2 throws.
            if (interfaceIdValue >= (uint)Enumerable.Count<LinkType>(linkTypes))
                throw new UnsupportedFileTypeException("Unknown interface", null);
            var blockLength = (int)blockLengthValue;
            var interfaceId = (int)interfaceIdValue;
            var capturedLength = (int)capturedLengthValue;
            var originalLength = (int)originalLengthValue;
            // The low half is put before the high half, so the eight bytes are ordered
            // low-then-high before being converted.
            pd.TimestampInUs = ByteConverters.bytesToUInt64(ArrayModule.Append<byte>(timestampLow, timestampHigh));

            // 28 equals the seven four-byte fields from block type to original length, all already
            // read at this point. The previous packet states carry over from the existing
            // navigation.
            pd.PacketNavigation = new PacketNavigation(capturedLength, blockLength, originalLength, capturedLength, 28,
                pd.PacketNavigation.PreviousPacketStates);

            FSharpFunc<IByteReader, FSharpFunc<PacketDescriptor, Tuple<PacketDescriptor, IByteReader>>> parser;
            // Ethernet, 802.11 and Prism throw UnsupportedPacketLinkTypeException; any link type
            // not listed throws UnsupportedFileTypeException.
            switch (Enumerable.ElementAt<LinkType>(linkTypes, interfaceId))
            {
                case LinkType.Ethernet:
                case LinkType.Ieee80211:
                case LinkType.Prism:
                    throw new UnsupportedPacketLinkTypeException("Unsupported header type", null);
                case LinkType.RadioTap:
                    parser = new PcapNg.RadioTapPacketParser();
                    break;
                case LinkType.Ppi:
                    parser = new PcapNg.PpiPacketParser();
                    break;
                default:
                    throw new UnsupportedFileTypeException("Unknown file type", null);
            }

            // The chosen parser continues from the reader position just past the 28 header bytes.
            return FSharpFunc<IByteReader, PacketDescriptor>.InvokeFast(parser, source, pd);
        }

        /// <summary>
        /// Advances the reader to the next enhanced packet block and parses its header. If none is
        /// found, it returns a new empty PacketDescriptor with the reader.
        /// </summary>
        public static Tuple<PacketDescriptor, IByteReader> parsePcapNgPacketHeader(
          IEnumerable<LinkType> linkTypes,
          PacketDescriptor pd,
          IByteReader source)
        {
            var numId = (BlockType)(int)ByteConverters.bytesToUInt32(source.PeekBytes(4, true));
            // Re-peeks the type after each SkipBlock call. The loop ends at an enhanced packet
            // block or when fewer than eight bytes can be peeked.
            for (; numId != BlockType.EnhancedPacketBlock && source.PeekBytes(8, true).Length == 8; numId = (BlockType)(int)ByteConverters.bytesToUInt32(source.PeekBytes(4, true)))
                SkipBlock(source);
            // Only an enhanced packet block is parsed; every other type, interface description
            // included, falls through to the empty result.
            switch (numId)
            {
                case BlockType.InterfaceDescriptorBlock:
                    break;
                case BlockType.EnhancedPacketBlock:
                    return ParseLinkHeader(linkTypes, pd, source, null);
            }
            // The reader is returned in its current position, after any blocks the loop passed
            // over.
            return new Tuple<PacketDescriptor, IByteReader>(new PacketDescriptor(), source);
        }

        /// <summary>
        /// Sets the metadata's endianness from the section header's magic number and passes the
        /// header through unchanged.
        /// </summary>
        internal class EndiannessDetector : FSharpFunc<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>>
        {
            internal EndiannessDetector()
            {
            }

            public override Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string> Invoke(Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock> tupledArg)
            {
                IByteReader stream = tupledArg.Item1;
                PacketSourceMetadata packetSourceMetadata = tupledArg.Item2;
                SectionHeaderBlock sectionHeaderBlock = tupledArg.Item3;
                var magicNumber = sectionHeaderBlock.MagicNumber;
                switch (magicNumber)
                {
                    // The code maps this value to LittleEndian and the byte-reversed value below
                    // to BigEndian; PacketType and LinkTypes are copied as they are.
                    case 0x1A2B3C4DU:
                        return Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>.NewSuccess(new Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>(stream, new PacketSourceMetadata(packetSourceMetadata.PacketType, EndiannessType.LittleEndian, packetSourceMetadata.LinkTypes), sectionHeaderBlock));
                    case 0x4D3C2B1AU:
                        return Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>.NewSuccess(new Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>(stream, new PacketSourceMetadata(packetSourceMetadata.PacketType, EndiannessType.BigEndian, packetSourceMetadata.LinkTypes), sectionHeaderBlock));
                    // Any other magic number stops the pipeline before the interface blocks are
                    // read.
                    default:
                        return Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>.NewFailure("Can't determine endianness");
                }
            }
        }

        /// <summary>
        /// Checks that the block's length field is repeated after its body. blockLength is the
        /// length stored in the header; baseLength is how many bytes of the block have already been
        /// read.
        /// </summary>
        internal class BlockLengthMatcher : OptimizedClosures.FSharpFunc<uint, IByteReader, FSharpOption<Unit>>
        {
            public uint blockLength;

            internal BlockLengthMatcher(uint blockLength)
            {
                this.blockLength = blockLength;
            }

            public override FSharpOption<Unit> Invoke(uint baseLength, IByteReader stream)
            {
                // remaining is the body left before the trailing four-byte length. With
                // blockLength 28 and base 24, remaining is 0; with 32 it is 4. With default
                // unchecked arithmetic, 20 minus 24 wraps and the int cast turns it into -4, so
                // remaining is -8.
                int remaining = (int)(this.blockLength - baseLength) - 4;
                // The body must be a multiple of four bytes: blockLength 30 with base 24 gives
                // remaining 2 and returns None (null).
                bool misaligned = remaining > 0 && remaining % 4 != 0;
                if (misaligned || remaining < 0)
                    return null;
                // Reads the four bytes at remaining, consuming them, and requires them to equal
                // the header's block length.
                if (ByteConverters.bytesToUInt32(stream.ReadBytes(4, remaining, true)) != this.blockLength)
                    return null;
                // Some(()) marks a match; callers treat a null result as None, meaning no match.
                return FSharpOption<Unit>.Some(null);
            }
        }

        /// <summary>
        /// Adapts a matcher over IByteReader to the generic TReader used by SectionHeaderValidator,
        /// forwarding the call unchanged.
        /// </summary>
        internal class SectionLengthMatcher<TReader> : FSharpFunc<TReader, FSharpOption<Unit>>
          where TReader : IByteReader
        {
            public FSharpFunc<IByteReader, FSharpOption<Unit>> inner;

            internal SectionLengthMatcher(FSharpFunc<IByteReader, FSharpOption<Unit>> inner)
            {
                this.inner = inner;
            }

            public override FSharpOption<Unit> Invoke(TReader stream)
            {
                return this.inner.Invoke(stream);
            }
        }

        /// <summary>
        /// Second curried step: takes the base length and wraps the resulting matcher for TReader.
        /// </summary>
        internal class SectionLengthMatcherFactory<TReader> : FSharpFunc<uint, FSharpFunc<TReader, FSharpOption<Unit>>>
          where TReader : IByteReader
        {
            public FSharpFunc<uint, FSharpFunc<IByteReader, FSharpOption<Unit>>> inner;

            internal SectionLengthMatcherFactory(FSharpFunc<uint, FSharpFunc<IByteReader, FSharpOption<Unit>>> inner)
            {
                this.inner = inner;
            }

            public override FSharpFunc<TReader, FSharpOption<Unit>> Invoke(uint baseLength)
            {
                var matcher = this.inner.Invoke(baseLength);
                return new PcapNg.SectionLengthMatcher<TReader>(matcher);
            }
        }

        /// <summary>
        /// First curried step: fixes the header's block length through MakeBlockLengthMatcher.
        /// </summary>
        internal class SectionLengthMatcherBuilder<TReader> : FSharpFunc<uint, FSharpFunc<uint, FSharpFunc<TReader, FSharpOption<Unit>>>>
          where TReader : IByteReader
        {
            internal SectionLengthMatcherBuilder()
            {
            }

            public override FSharpFunc<uint, FSharpFunc<TReader, FSharpOption<Unit>>> Invoke(uint blockLength)
            {
                var matcher = PcapNg.MakeBlockLengthMatcher(blockLength);
                return new PcapNg.SectionLengthMatcherFactory<TReader>(matcher);
            }
        }

        /// <summary>
        /// Passes the tuple through unchanged when the section header's trailing length matches,
        /// otherwise fails with a fixed message.
        /// </summary>
        internal class SectionHeaderValidator<TReader, TState> : FSharpFunc<Tuple<TReader, TState, SectionHeaderBlock>, Result<Tuple<TReader, TState, SectionHeaderBlock>, string>>
          where TReader : IByteReader
        {
            internal SectionHeaderValidator()
            {
            }

            public override Result<Tuple<TReader, TState, SectionHeaderBlock>, string> Invoke(Tuple<TReader, TState, SectionHeaderBlock> tupledArg)
            {
                TReader stream = tupledArg.Item1;
                TState metadata = tupledArg.Item2;
                SectionHeaderBlock sectionHeaderBlock = tupledArg.Item3;
                // 24 is the number of section header bytes already consumed: the 4-byte type plus
                // the 20 read by ReadSectionHeader.
                var matched = FSharpFunc<uint, uint>.InvokeFast<FSharpFunc<TReader, FSharpOption<Unit>>>(new PcapNg.SectionLengthMatcherBuilder<TReader>(), sectionHeaderBlock.BlockLength, 24U).Invoke(stream);
                // The reader has now moved past the trailing length, so the next stage starts at
                // the following block.
                return matched != null ? Result<Tuple<TReader, TState, SectionHeaderBlock>, string>.NewSuccess(new Tuple<TReader, TState, SectionHeaderBlock>(stream, metadata, sectionHeaderBlock)) : Result<Tuple<TReader, TState, SectionHeaderBlock>, string>.NewFailure("Header block doesn't match");
            }
        }

        /// <summary>
        /// Same adapter as SectionLengthMatcher, for interface description blocks.
        /// </summary>
        internal class InterfaceLengthMatcher<TReader> : FSharpFunc<TReader, FSharpOption<Unit>>
          where TReader : IByteReader
        {
            public FSharpFunc<IByteReader, FSharpOption<Unit>> inner;

            internal InterfaceLengthMatcher(FSharpFunc<IByteReader, FSharpOption<Unit>> inner)
            {
                this.inner = inner;
            }

            public override FSharpOption<Unit> Invoke(TReader stream)
            {
                return this.inner.Invoke(stream);
            }
        }

        /// <summary>
        /// Second curried step for interface blocks: applies the base length and wraps the matcher.
        /// </summary>
        internal class InterfaceLengthMatcherFactory<TReader> : FSharpFunc<uint, FSharpFunc<TReader, FSharpOption<Unit>>>
          where TReader : IByteReader
        {
            public FSharpFunc<uint, FSharpFunc<IByteReader, FSharpOption<Unit>>> inner;

            internal InterfaceLengthMatcherFactory(FSharpFunc<uint, FSharpFunc<IByteReader, FSharpOption<Unit>>> inner)
            {
                this.inner = inner;
            }

            public override FSharpFunc<TReader, FSharpOption<Unit>> Invoke(uint baseLength)
            {
                var matcher = this.inner.Invoke(baseLength);
                return new PcapNg.InterfaceLengthMatcher<TReader>(matcher);
            }
        }

        /// <summary>
        /// First curried step for interface blocks: fixes the block length from the header.
        /// </summary>
        internal class InterfaceLengthMatcherBuilder<TReader> : FSharpFunc<uint, FSharpFunc<uint, FSharpFunc<TReader, FSharpOption<Unit>>>>
          where TReader : IByteReader
        {
            internal InterfaceLengthMatcherBuilder()
            {
            }

            public override FSharpFunc<uint, FSharpFunc<TReader, FSharpOption<Unit>>> Invoke(uint blockLength)
            {
                var matcher = PcapNg.MakeBlockLengthMatcher(blockLength);
                return new PcapNg.InterfaceLengthMatcherFactory<TReader>(matcher);
            }
        }

        /// <summary>
        /// Checks an interface description block's trailing length; on failure the reader has
        /// already moved by whatever the matcher consumed.
        /// </summary>
        internal class InterfaceDescriptionValidator<TReader> : FSharpFunc<Tuple<TReader, InterfaceDescriptionBlock>, Result<Tuple<TReader, InterfaceDescriptionBlock>, string>>
          where TReader : IByteReader
        {
            internal InterfaceDescriptionValidator()
            {
            }

            public override Result<Tuple<TReader, InterfaceDescriptionBlock>, string> Invoke(Tuple<TReader, InterfaceDescriptionBlock> tupledArg)
            {
                TReader stream = tupledArg.Item1;
                var block = tupledArg.Item2;
                // 16 is the bytes ReadInterfaceDescription consumed: type, length, two 2-byte
                // fields and a final 4-byte field.
                var matched = FSharpFunc<uint, uint>.InvokeFast<FSharpFunc<TReader, FSharpOption<Unit>>>(new PcapNg.InterfaceLengthMatcherBuilder<TReader>(), block.BlockLength, 16U).Invoke(stream);
                if (matched == null)
                {
                    return Result<Tuple<TReader, InterfaceDescriptionBlock>, string>.NewFailure("Interface Descriptor block doesn't match");
                }

                return Result<Tuple<TReader, InterfaceDescriptionBlock>, string>.NewSuccess(new Tuple<TReader, InterfaceDescriptionBlock>(stream, block));
            }
        }

        /// <summary>
        /// Generic function value that yields, for any error type TError, a reader for one
        /// interface description block.
        /// </summary>
        internal class InterfaceDescriptionTypeFunc : FSharpTypeFunc
        {
            internal InterfaceDescriptionTypeFunc()
            {
            }

            public override object Specialize<TError>()
            {
                // Passes itself to the reader, which stores it without calling it.
                return new PcapNg.InterfaceDescriptionReader<TError>(this);
            }
        }

        /// <summary>
        /// Function form of ReadInterfaceDescription for a given error type; each call reads one
        /// block header.
        /// </summary>
        internal class InterfaceDescriptionReader<TError> : FSharpFunc<IByteReader, Result<Tuple<IByteReader, InterfaceDescriptionBlock>, TError>>
        {
            public InterfaceDescriptionTypeFunc typeFunc;

            internal InterfaceDescriptionReader(InterfaceDescriptionTypeFunc typeFunc)
            {
                this.typeFunc = typeFunc;
            }

            public override Result<Tuple<IByteReader, InterfaceDescriptionBlock>, TError> Invoke(IByteReader stream)
            {
                return PcapNg.ReadInterfaceDescription<TError>(stream);
            }
        }

        /// <summary>
        /// Second interface stage: runs InterfaceDescriptionValidator on the read result through
        /// bindOnSuccess.
        /// </summary>
        internal class InterfaceDescriptionBinder : FSharpFunc<Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string>, Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string>>
        {
            internal InterfaceDescriptionBinder()
            {
            }

            public override Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string> Invoke(Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string> successOrFailureInput)
            {
                return bindOnSuccess<Tuple<IByteReader, InterfaceDescriptionBlock>, Tuple<IByteReader, InterfaceDescriptionBlock>, string>(PcapNg.InterfaceDescriptionValidatorFactory<IByteReader>(), successOrFailureInput);
            }
        }

        /// <summary>
        /// Reads one interface description header and feeds the Result to next, which here is
        /// InterfaceDescriptionBinder.
        /// </summary>
        internal class InterfaceDescriptionPipeline : FSharpFunc<IByteReader, Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string>>
        {
            public FSharpFunc<Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string>, Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string>> next;

            internal InterfaceDescriptionPipeline(FSharpFunc<Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string>, Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string>> next)
            {
                this.next = next;
            }

            public override Result<Tuple<IByteReader, InterfaceDescriptionBlock>, string> Invoke(IByteReader x)
            {
                return this.next.Invoke(PcapNg.ReadInterfaceDescription<string>(x));
            }
        }

        /// <summary>
        /// Callback for ReadInterfaceDescriptions that appends each block's link type to a shared
        /// list.
        /// </summary>
        internal class LinkTypeCollector : FSharpFunc<InterfaceDescriptionBlock, Unit>
        {
            public List<LinkType> linkTypes;

            internal LinkTypeCollector(List<LinkType> linkTypes)
            {
                this.linkTypes = linkTypes;
            }

            public override Unit Invoke(InterfaceDescriptionBlock idb)
            {
                // List order follows block order, so a packet's interface id later selects its
                // entry by position.
                this.linkTypes.Add((LinkType)idb.LinkType);
                return null;
            }
        }

        /// <summary>
        /// Last metadata stage: reads all interface description blocks and returns metadata with
        /// their link types. Packet type and endianness are copied from the incoming metadata.
        /// </summary>
        internal class PacketSourceMetadataReader<TBlock> : FSharpFunc<Tuple<IByteReader, PacketSourceMetadata, TBlock>, Result<Tuple<IByteReader, PacketSourceMetadata>, string>>
        {
            internal PacketSourceMetadataReader()
            {
            }

            public override Result<Tuple<IByteReader, PacketSourceMetadata>, string> Invoke(Tuple<IByteReader, PacketSourceMetadata, TBlock> tupledArg)
            {
                IByteReader stream = tupledArg.Item1;
                PacketSourceMetadata metadata = tupledArg.Item2;
                var typeFunc = new PcapNg.InterfaceDescriptionTypeFunc();
                var linkTypes = new List<LinkType>();
                // The collector and the new metadata share the same list, filled before it is
                // wrapped.
                var result = PcapNg.ReadInterfaceDescriptions(stream, typeFunc, new PcapNg.LinkTypeCollector(linkTypes));
                // An interface block failure replaces the whole metadata result with its message.
                if (!(result is Result<Unit, string>.Failure failure))
                    return Result<Tuple<IByteReader, PacketSourceMetadata>, string>.NewSuccess(new Tuple<IByteReader, PacketSourceMetadata>(stream, new PacketSourceMetadata(metadata.PacketType, metadata.Endianness, linkTypes)));

                return Result<Tuple<IByteReader, PacketSourceMetadata>, string>.NewFailure(failure.Item);
            }
        }

        /// <summary>
        /// Second section stage: applies SectionHeaderValidator, with PacketSourceMetadata as the
        /// state, to the read result.
        /// </summary>
        internal class SectionHeaderBinder : FSharpFunc<Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>>
        {
            internal SectionHeaderBinder()
            {
            }

            public override Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string> Invoke(Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string> successOrFailureInput)
            {
                return bindOnSuccess<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>(PcapNg.SectionHeaderValidatorFactory<IByteReader, PacketSourceMetadata>(), successOrFailureInput);
            }
        }

        /// <summary>
        /// Reads the section header from the tuple and hands the Result to next, here
        /// SectionHeaderBinder.
        /// </summary>
        internal class MetadataSectionPipeline : FSharpFunc<Tuple<IByteReader, PacketSourceMetadata>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>>
        {
            public FSharpFunc<Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>> next;

            internal MetadataSectionPipeline(FSharpFunc<Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>> next)
            {
                this.next = next;
            }

            public override Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string> Invoke(Tuple<IByteReader, PacketSourceMetadata> x)
            {
                return this.next.Invoke(PcapNg.ReadSectionHeader<PacketSourceMetadata, string>(x));
            }
        }

        /// <summary>
        /// Runs reader (read and validate the header) first, then determineEndianess on its result.
        /// </summary>
        internal class EndiannessPipeline : FSharpFunc<Tuple<IByteReader, PacketSourceMetadata>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>>
        {
            public FSharpFunc<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>> determineEndianess;
            public FSharpFunc<Tuple<IByteReader, PacketSourceMetadata>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>> reader;

            internal EndiannessPipeline(FSharpFunc<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>> determineEndianess, FSharpFunc<Tuple<IByteReader, PacketSourceMetadata>, Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>> reader)
            {
                this.determineEndianess = determineEndianess;
                this.reader = reader;
            }

            public override Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string> Invoke(Tuple<IByteReader, PacketSourceMetadata> x)
            {
                // Endianness is set only after the trailing length check, so the detector sees
                // headers that passed that check.
                return bindOnSuccess<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>(this.determineEndianess, this.reader.Invoke(x));
            }
        }

        /// <summary>
        /// Turns the section header result into the final metadata result by running
        /// PacketSourceMetadataReader on it.
        /// </summary>
        internal class MetadataResultBinder : FSharpFunc<Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string>, Result<Tuple<IByteReader, PacketSourceMetadata>, string>>
        {
            internal MetadataResultBinder()
            {
            }

            public override Result<Tuple<IByteReader, PacketSourceMetadata>, string> Invoke(Result<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, string> successOrFailureInput)
            {
                return bindOnSuccess<Tuple<IByteReader, PacketSourceMetadata, SectionHeaderBlock>, Tuple<IByteReader, PacketSourceMetadata>, string>(PcapNg.MetadataBinderFactory<SectionHeaderBlock>(), successOrFailureInput);
            }
        }

        /// <summary>
        /// Link-layer parser chosen for Ppi interfaces; it forwards the reader and descriptor to
        /// the PPI packet parser.
        /// </summary>
        internal class PpiPacketParser : OptimizedClosures.FSharpFunc<IByteReader, PacketDescriptor, Tuple<PacketDescriptor, IByteReader>>
        {
            internal PpiPacketParser()
            {
            }

            public override Tuple<PacketDescriptor, IByteReader> Invoke(IByteReader source, PacketDescriptor pd)
            {
                return PcapPpi.Worker.parsePpiPacket(source, pd);
            }
        }

        /// <summary>
        /// Link-layer parser chosen for RadioTap interfaces; it forwards the reader and descriptor
        /// to RadioTapParser.
        /// </summary>
        internal class RadioTapPacketParser : OptimizedClosures.FSharpFunc<IByteReader, PacketDescriptor, Tuple<PacketDescriptor, IByteReader>>
        {
            internal RadioTapPacketParser()
            {
            }

            public override Tuple<PacketDescriptor, IByteReader> Invoke(IByteReader source, PacketDescriptor pd)
            {
                return RadioTapParser.parseRadioTapPacket(source, pd);
            }
        }
    }
}
