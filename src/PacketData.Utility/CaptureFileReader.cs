/*
 * Implements IByteReader over an IFileStream. Each read or peek first skips forward by a positive
 * offset, then takes numBytes from the stream. The bytes are reversed when byte order is applied
 * and the reader's Endianness is big-endian.
 */
namespace PacketData.Utility
{
    using PacketData.Model.Enum;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using System;
    using System.Runtime;

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public partial class CaptureFileReader : IByteReader
    {
        internal IFileStream fileStream;
        internal int ZERO_OFFSET;
        internal EndiannessType byteOrder;

        byte[] IByteReader.ReadBytes(int numBytes, int offset, bool applyByteOrder)
        {
            this.AdvanceStream(offset, this.fileStream);
            byte[] bytes = this.fileStream.Read(numBytes);
            EndiannessType endianness = ((IByteReader) this).Endianness;
            return this.ApplyEndianness(endianness, applyByteOrder, bytes);
        }

        byte[] IByteReader.PeekBytes(int numBytes, int offset, bool applyByteOrder)
        {
            // The offset skip is a real advance even on a peek; only the bytes after it stay
            // unread.
            this.AdvanceStream(offset, this.fileStream);
            byte[] bytes = this.fileStream.Peek(numBytes);
            EndiannessType endianness = ((IByteReader) this).Endianness;
            return this.ApplyEndianness(endianness, applyByteOrder, bytes);
        }

        [CompilationArgumentCounts(new int[] { 1, 1 })]
        internal IFileStream AdvanceStream(int offset, IFileStream stream)
        {
            // Zero or negative offsets are ignored, so these calls never move the stream back.
            if (offset > 0)
            {
                stream.Seek(offset);
            }
            return stream;
        }

        [CompilationArgumentCounts(new int[] { 2, 1 })]
        internal byte[] ApplyEndianness(EndiannessType endianness, bool applyByteOrder, byte[] bytes)
        {
            // Reversal needs both applyByteOrder and BigEndian, for example [0x01, 0x02] becomes
            // [0x02, 0x01]. In every other case the array is returned as given.
            if (applyByteOrder)
            {
                if (endianness.Equals(EndiannessType.BigEndian))
                {
                    return ArrayModule.Reverse<byte>(bytes);
                }
                return bytes;
            }
            return bytes;
        }
    }
}
