/*
 * Opens a capture file read-only while others may still read and write it. It records the file's
 * length and fills two read-ahead buffers, active first and then inactive, each READ_AHEAD_SIZE
 * bytes (1 MiB unless given).
 */
namespace PacketData.Utility
{
    using Microsoft.FSharp.Core;
    using System.IO;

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
}
