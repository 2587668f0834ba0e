/*
 * Implements IFileStream directly on the FileStream position, with no buffering. Read returns what
 * the file gives, cut short at end of file. Peek reads and then seeks back by exactly the count
 * read. Seek moves relative to the current position, and progress is position over length as a
 * percentage, scaled by MAX_PROGRESS_MODIFIER.
 */
namespace PacketData.Utility
{
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using System;
    using System.IO;
    using System.Runtime;

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public partial class NonCachedFileStream : FileStream, IFileStream
    {
        internal double MAX_PROGRESS_MODIFIER;
        internal long totalLength;

        public long Seek(int numBytes) => 
            ((IFileStream) this).Seek(numBytes);

        public byte[] Read(int numBytes) => 
            ((IFileStream) this).Read(numBytes);

        /// <summary>
        /// Compares against totalLength rather than querying the file's length.
        /// </summary>
        internal bool AtEnd =>
            (base.Position == this.totalLength);

        double IFileStream.GetProgress
        {
            get
            {
                try
                {
                    return ((((((double) base.Position) / base.Length) * 100.0) * this.MAX_PROGRESS_MODIFIER));
                }
                catch (ObjectDisposedException)
                {
                    // Once the stream is closed, Position throws ObjectDisposedException; this is
                    // reported as complete.
                    return 100.0;
                }
            }
        }

        /// <summary>
        /// Returns the new absolute position, unlike CachedFileStream's Seek, which returns a
        /// skipped count.
        /// </summary>
        long IFileStream.Seek(int offset) => 
            base.Seek(offset, SeekOrigin.Current);

        byte[] IFileStream.Peek(int numBytes)
        {
            if (this.AtEnd)
            {
                return new byte[0];
            }
            // Seeks back by buffer.Length rather than numBytes, so a short read near the end still
            // restores the position exactly.
            byte[] buffer = ((IFileStream) this).Read(numBytes);
            ((IFileStream) this).Seek(-1 * buffer.Length);
            return buffer;
        }

        byte[] IFileStream.Read(int numBytes)
        {
            if (this.AtEnd)
            {
                return new byte[0];
            }
            byte[] buffer = ArrayModule.ZeroCreate<byte>(numBytes);
            int num = base.Read(buffer, 0, numBytes);
            // A short read is cut to the bytes actually read.
            return num == numBytes ? buffer : ArrayModule.Truncate<byte>(num, buffer);
        }

        void IFileStream.Close()
        {
            base.Close();
        }
    }
}
