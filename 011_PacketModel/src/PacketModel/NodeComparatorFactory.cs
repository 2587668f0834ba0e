using PacketModel.Services;

namespace PacketModel
{
    public static class NodeComparatorFactory
    {
    }
}
