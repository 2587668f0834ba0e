/*
 * Integer codes for capture-file block kinds, with None as zero.
 */
using Microsoft.FSharp.Core;

namespace PacketData.Model.PcapNg.Header
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [System.Serializable]
    public enum BlockType : int
    {
        /// <summary>
        /// 168627466 is 0x0A0D0D0A, whose bytes read the same in either byte order.
        /// </summary>
        SectionHeaderBlock = 168627466,
        InterfaceDescriptorBlock = 1,
        PacketBlock = 2,
        SimplePacketBlock = 3,
        NameResolutionBlock = 4,
        InterfaceStatisticsBlock = 5,
        EnhancedPacketBlock = 6,
        None = 0,
    }
}
