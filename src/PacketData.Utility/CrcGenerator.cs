/*
 * Computes a byte-at-a-time, table-driven CRC-32 over all but the last four input bytes, starting
 * from and finally XORed with all ones. The result is compared with the trailing four bytes read
 * by BitConverter, and the pair (computed CRC, match) is returned.
 */
namespace PacketData.Utility
{
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using System;
    using System.Runtime;

    [AutoOpen, CompilationMapping(SourceConstructFlags.Module)]
    public static class CrcGenerator
    {
        [CompilationMapping(SourceConstructFlags.Value)]
        public static uint[] crcTable =>
            CrcTableStore.Table;

        public static Tuple<uint, bool> generateCrc32(byte[] inputBytes)
        {
            // Null input, or fewer than four bytes, becomes five zeros: the loop then hashes a
            // single zero byte and compares the result with 0.
            bool hasData = inputBytes != null && inputBytes.Length >= 4;
            uint[] numArray;
            if (hasData)
            {
                numArray = new uint[inputBytes.Length];
                for (int k = 0; k < inputBytes.Length; k++)
                {
                    numArray[k] = inputBytes[k];
                }
            }
            else
            {
                numArray = ArrayModule.ZeroCreate<uint>(5);
            }
            uint index = uint.MaxValue;
            // The bound Length - 5 stops before the last four bytes, for example 10 bytes hashes
            // indexes 0 to 5.
            for (int i = 0; i <= numArray.Length - 5; i++)
            {
                index = crcTable[(int) ((index ^ numArray[i]) & 0xff)] ^ (index >> 8);
            }
            // The stored checksum is the trailing four bytes.
            uint num3 = hasData ? BitConverter.ToUInt32(inputBytes, numArray.Length - 4) : 0u;
            uint num4 = index ^ uint.MaxValue;
            return new Tuple<uint, bool>(num4, num4 == num3);
        }
    }
}
