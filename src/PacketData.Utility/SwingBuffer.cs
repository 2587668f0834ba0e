/*
 * Holds a byte array and a read cursor: TakeBytes hands out subarrays and advances index, and the
 * unread count is length minus index. CachedFileStream swaps two of these and sets index directly
 * to rewind after a peek.
 */
namespace PacketData.Utility
{
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using System;
    using System.Runtime;

    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public partial class SwingBuffer
    {
        internal byte[] buffer;
        internal int length;
        internal int index;

        public bool Empty =>
            this.UnreadCount() == 0;

        /// <summary>
        /// Wraps UnreadCount in an F# function of unit, recomputed on each call; callers invoke it
        /// with null.
        /// </summary>
        public FSharpFunc<Unit, int> Remaining =>
            FuncConvert.ToFSharpFunc(new Converter<Unit, int>(_ => this.UnreadCount()));

        public byte[] Read(int numBytes) => 
            this.TakeBytes(numBytes);

        internal int UnreadCount() =>
            (this.length - this.index);

        internal byte[] TakeBytes(int numBytes)
        {
            // A request past the unread bytes throws and leaves index unchanged; zero yields an
            // empty array.
            if (numBytes > this.UnreadCount())
            {
                throw new Exception("Boooo!");
            }
            byte[] subArray = ArrayModule.GetSubArray<byte>(this.buffer, this.index, numBytes);
            this.index += numBytes;
            return subArray;
        }
    }
}
