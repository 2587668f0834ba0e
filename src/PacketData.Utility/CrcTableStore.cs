/*
 * Builds the 256-entry lookup table for byte-at-a-time CRC-32 updates, once, when the class is
 * first used.
 */
namespace PacketData.Utility
{
    /// <summary>The reflected CRC-32 table (polynomial 0xEDB88320) used for the 802.11 FCS.</summary>
    internal static class CrcTableStore
    {
        internal static readonly uint[] Table = Build();

        private static uint[] Build()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    // Each of the eight steps shifts right and, if the dropped bit was 1, XORs in
                    // the polynomial.
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
