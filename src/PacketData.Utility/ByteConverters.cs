/*
 * Turns a byte array into an unsigned 16-, 32- or 64-bit integer in the machine's byte order, as
 * BitConverter reads it. Before reading, the array is padded with zero bytes up to the integer's
 * width, so inputs shorter than that width still decode.
 */
namespace PacketData.Utility
{
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using System;
    using System.Runtime;

    [AutoOpen, CompilationMapping(SourceConstructFlags.Module)]
    public static class ByteConverters
    {
        /// <summary>
        /// Appends max(len - arr.Length, 0) zero bytes to a new array, for example len 4 with 3
        /// bytes gives 1 zero at the end. An array already at or over len gets nothing added, and
        /// the callers then read only its first len bytes.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1 })]
        internal static byte[] PadToLength(int len, byte[] arr)
        {
            int num;
            int num2 = len - arr.Length;
            if (0 < num2)
            {
                num = num2;
            }
            else
            {
                num = 0;
            }
            int count = num;
            return ArrayModule.Append<byte>(arr, ArrayModule.ZeroCreate<byte>(count));
        }

        public static ushort bytesToUInt16(byte[] bytes) => 
            BitConverter.ToUInt16(PadToLength(2, bytes), 0);

        public static uint bytesToUInt32(byte[] bytes) => 
            BitConverter.ToUInt32(PadToLength(4, bytes), 0);

        public static ulong bytesToUInt64(byte[] bytes) => 
            BitConverter.ToUInt64(PadToLength(8, bytes), 0);
    }
}
