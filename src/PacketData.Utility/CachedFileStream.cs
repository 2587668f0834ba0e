/*
 * Serves reads from two SwingBuffers: active is consumed, and inactive holds the next chunk of at
 * most READ_AHEAD_SIZE bytes read ahead from the file. When active runs dry, ReadBytes calls
 * SwapBuffers, which makes inactive active and reads a fresh chunk into inactive. The remaining
 * field counts file bytes not yet pulled into either buffer. PeekBytes sets peekFlag so swaps read
 * nothing from the file, then puts both buffers and their indexes back. Every public and interface
 * member first checks initCounter.
 */
namespace PacketData.Utility
{
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using System;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.IO;
    using System.Threading;

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public partial class CachedFileStream : FileStream, IFileStream
    {
        /// <summary>
        /// Self-reference through which ReadBytes reaches SwapBuffers.
        /// </summary>
        internal FSharpRef<CachedFileStream> @this;
        internal double MAX_PROGRESS_MODIFIER;
        internal long READ_AHEAD_SIZE;
        internal long totalBytes;
        /// <summary>
        /// File bytes not yet copied into a buffer; only ConsumeRemaining lowers it, by the count
        /// each read-ahead actually got.
        /// </summary>
        internal long remaining;
        /// <summary>
        /// While set, ReadAheadBuffer returns an empty buffer, so a peek never draws from the file
        /// or changes remaining.
        /// </summary>
        internal bool peekFlag;
        internal SwingBuffer active;
        internal SwingBuffer inactive;
        internal int initCounter;

        /// <summary>
        /// Smaller of remaining and READ_AHEAD_SIZE, for example remaining 100 and read-ahead 4096
        /// gives 100, so the last chunk is never over-sized.
        /// </summary>
        internal int NextChunkSize()
        {
            // FailInit throws when the instance is used before its construction has set
            // initCounter.
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            long num1 = this.remaining;
            long num = this.READ_AHEAD_SIZE;
            return (((int) ((num1 < num) ? num1 : num)));
        }

        internal SwingBuffer ReadAheadBuffer()
        {
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            if (this.peekFlag)
            {
                return new SwingBuffer(new byte[0]);
            }
            // A read at end of file can return fewer bytes than asked; remaining drops by the
            // actual count and the array is cut to it.
            byte[] buffer = ArrayModule.ZeroCreate<byte>(this.NextChunkSize());
            int num = base.Read(buffer, 0, buffer.Length);
            this.ConsumeRemaining(num);
            return new SwingBuffer(num == buffer.Length ? buffer : ArrayModule.Truncate<byte>(num, buffer));
        }

        [SpecialName]
        internal void SwapBuffers()
        {
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            // Order matters: inactive must become active before it is overwritten, or the
            // read-ahead chunk would be lost.
            this.active = this.inactive;
            this.inactive = this.ReadAheadBuffer();
        }

        public byte[] Peek(int numBytes)
        {
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            return ((IFileStream) this).Peek(numBytes);
        }

        public byte[] Read(int numBytes)
        {
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            return ((IFileStream) this).Read(numBytes);
        }

        public long Seek(int numBytes)
        {
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            return ((IFileStream) this).Seek(numBytes);
        }

        double IFileStream.GetProgress
        {
            get
            {
                if (Volatile.Read(ref this.initCounter) < 1)
                {
                    LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                return (this.ComputeProgress() * this.MAX_PROGRESS_MODIFIER);
            }
        }

        byte[] IFileStream.Peek(int numBytes)
        {
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            return this.PeekBytes(numBytes);
        }

        byte[] IFileStream.Read(int numBytes)
        {
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            return this.ReadBytes(numBytes);
        }

        long IFileStream.Seek(int offset)
        {
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            // Skips forward by reading and discarding offset bytes, so it returns the count
            // actually skipped, not a position, and shares ReadBytes' size limit.
            return this.Read(offset).Length;
        }

        void IFileStream.Close()
        {
            if (Volatile.Read(ref this.initCounter) < 1)
            {
                LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            base.Close();
        }

        internal T ThrowTooLarge<T>(long byteCount)
        {
            string message = string.Format("Can not read more than {0} bytes", byteCount);
            throw new ArgumentException(message);
        }

        internal double ComputeProgress()
        {
            long num = this.remaining;
            // Consumed bytes are total minus those still in the file minus those unread in both
            // buffers. For example, total 1000, remaining 400 and 150 unread gives 450, which is
            // 45.0.
            long num2 = this.active.Remaining.Invoke(null) + this.inactive.Remaining.Invoke(null);
            long num3 = (this.totalBytes - num) - num2;
            return (Math.Abs((((double) num3) / this.totalBytes) * 100.0));
        }

        internal void ConsumeRemaining(long count)
        {
            this.remaining -= count;
        }

        internal bool IsExhausted()
        {
            bool bothEmpty;
            if (this.inactive.UnreadCount() == 0)
            {
                bothEmpty = this.active.UnreadCount() == 0;
            }
            else
            {
                bothEmpty = false;
            }
            // True only when both buffers have no unread bytes and the file has none left.
            return bothEmpty ? (this.remaining == 0L) : false;
        }

        internal byte[] ReadBytes(int numBytes)
        {
            // At most two buffers' worth can be held at once, so requests above 2 ×
            // READ_AHEAD_SIZE throw ArgumentException.
            long num = this.READ_AHEAD_SIZE * 2L;
            if (numBytes > num)
            {
                this.ThrowTooLarge<Unit>(num);
            }
            if (this.IsExhausted())
            {
                return new byte[0];
            }
            // If active holds enough, the bytes come straight from it. Otherwise the call takes
            // all that is left, swaps, and recurses for the rest. For example, 3 unread and a
            // request for 10 gives 3 bytes, a swap, then 7 more.
            int remaining = this.active.Remaining.Invoke(null);
            if (remaining >= numBytes)
            {
                return this.active.TakeBytes(numBytes);
            }
            byte[] array = this.ReadBytes(remaining);
            LanguagePrimitives.IntrinsicFunctions.CheckThis<CachedFileStream>(this.@this.contents).SwapBuffers();
            if (this.active.UnreadCount() == 0)
            {
                // Nothing came in (a peek reads no further ahead): what there was is all there is.
                return array;
            }
            // Recursion continues until the request is met or a swap brings in nothing.
            return ArrayModule.Append<byte>(array, this.ReadBytes(numBytes - array.Length));
        }

        /// <summary>
        /// Puts back both buffer objects and rewinds each read index, undoing any TakeBytes or swap
        /// done since the snapshot.
        /// </summary>
        internal void RestoreBuffers<T1, T2>(Tuple<T1, int> active, Tuple<T2, int> inactive) where T1: SwingBuffer where T2: SwingBuffer
        {
            this.active = active.Item1;
            this.active.index = active.Item2;
            this.inactive = inactive.Item1;
            this.inactive.index = inactive.Item2;
        }

        internal byte[] PeekBytes(int numBytes)
        {
            this.peekFlag = true;
            // Snapshot of each buffer together with its index. A peek can reach into inactive
            // through one swap but never into the file.
            Tuple<SwingBuffer, int> first = new Tuple<SwingBuffer, int>(this.active, this.active.index);
            Tuple<SwingBuffer, int> b = new Tuple<SwingBuffer, int>(this.inactive, this.inactive.index);
            byte[] buffer = this.ReadBytes(numBytes);
            this.peekFlag = false;
            this.RestoreBuffers<SwingBuffer, SwingBuffer>(first, b);
            return buffer;
        }
    }
}
