/*
 * Computes the reflected CRC-32 used as the 802.11 FCS. InitializeLookupTable builds a 256-entry
 * table for a polynomial, and Compute feeds the buffer through DefaultLookupTable one byte at a
 * time from DefaultSeed, inverting the result.
 */
using System;

namespace CaptureModule.Services
{
    public partial class Crc32
    {
        /// <summary>The reflected CRC-32 table of a polynomial.</summary>
        private static UInt32[] InitializeLookupTable(UInt32 polynomial)
        {
            var table = new UInt32[256];
            for (UInt32 i = 0; i < 256; i++)
            {
                UInt32 entry = i;
                for (int bit = 0; bit < 8; bit++)
                    entry = (entry & 1) == 1 ? (entry >> 1) ^ polynomial : entry >> 1;
                table[i] = entry;
            }
            return table;
        }

        /// <summary>The CRC-32 (the 802.11 FCS) of part of a buffer.</summary>
        public static UInt32 Compute(byte[] buffer, int start, int length)
        {
            UInt32 crc = DefaultSeed;
            for (int i = start; i < start + length; i++)
                crc = (crc >> 8) ^ DefaultLookupTable[(crc ^ buffer[i]) & 0xFF];
            // The final inversion completes the standard CRC-32.
            return ~crc;
        }
    }
}
