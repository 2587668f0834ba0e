using PacketModel.Services;

namespace PacketModel
{
    public static partial class NodeComparatorFactory
    {
    }
}
