/*
 * Sizes and field-type codes that the PPI parser uses for offset tracking and field dispatch.
 */
using Microsoft.FSharp.Core;
using PacketData.Model;
using PacketData.Utility;

namespace PacketData
{
  namespace Parser
  {
    namespace Ppi
    {
      internal static class Constants
      {
        /// <summary>
        /// Base header is 8 bytes and each field header is 4, both added into the running offset.
        /// </summary>
        public const ushort PPI_HDR_LEN = 8;
        public const ushort PPI_FIELD_HDR_LEN = 4;
        public const byte PPI_FIELD_TYPE_11COMMON = 2;
        public const byte PPI_FIELD_TYPE_11N_MAC_PHY_INFO = 3;
        public const byte PPI_FIELD_TYPE_11N_EXTENSION = 4;
      }
    }
  }
}
