using System;

namespace CaptureModule.Services
{
    /// <summary>
    /// Provides an implementation of the Cyclic Redundancy Check (CRC) 32-bit checksum for long datastreams.
    /// </summary>
    public partial class Crc32
    {
        /// <summary>
        /// All bits set, so leading zero bytes still change the CRC-32 result.
        /// </summary>
        private const UInt32 DefaultSeed = 0xffffffff;

        // This is the cached lookup table for the default polynomial that speeds up calculation.
        static readonly UInt32[] DefaultLookupTable = InitializeLookupTable(0xedb88320);
    }
}
