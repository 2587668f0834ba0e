namespace PacketData.Utility
{
    using Microsoft.FSharp.Core;
    using PacketData.Model.Enum;
    using System.IO;

    public partial class SwingBuffer
    {
        public SwingBuffer(byte[] buffer)
        {
            this.buffer = buffer;
            this.length = buffer.Length;
            this.index = 0;
        }
    }

    public partial class CachedFileStream
    {
        public const long DefaultReadAheadSize = 1 << 20;

        public CachedFileStream(string path) : this(path, DefaultReadAheadSize) { }

        public CachedFileStream(string path, long readAheadSize)
            : base(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
        {
            this.@this = new FSharpRef<CachedFileStream>(this);
            this.MAX_PROGRESS_MODIFIER = 1.0;
            this.READ_AHEAD_SIZE = readAheadSize;
            this.totalBytes = base.Length;
            this.remaining = this.totalBytes;
            this.initCounter = 1;
            this.active = this.ReadAheadBuffer();
            this.inactive = this.ReadAheadBuffer();
        }
    }

    public partial class NonCachedFileStream
    {
        public NonCachedFileStream(string path)
            : base(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
        {
            this.MAX_PROGRESS_MODIFIER = 1.0;
            this.totalLength = base.Length;
        }
    }

    public partial class CaptureFileReader
    {
        public CaptureFileReader(IFileStream fileStream)
        {
            this.fileStream = fileStream;
            this.ZERO_OFFSET = 0;
            this.byteOrder = EndiannessType.LittleEndian;
        }

        double IByteReader.GetProgress => this.fileStream.GetProgress;

        byte[] IByteReader.ReadBytes(int numBytes, bool applyByteOrder) =>
            ((IByteReader) this).ReadBytes(numBytes, this.ZERO_OFFSET, applyByteOrder);

        byte[] IByteReader.PeekBytes(int numBytes, bool applyByteOrder) =>
            ((IByteReader) this).PeekBytes(numBytes, this.ZERO_OFFSET, applyByteOrder);

        EndiannessType IByteReader.Endianness
        {
            get => this.byteOrder;
            set => this.byteOrder = value;
        }

        void IByteReader.Close() => this.fileStream.Close();
    }
}
