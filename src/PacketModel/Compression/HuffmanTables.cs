#pragma warning disable 1591 
namespace Compression {
    /// <summary>
    /// Holds two independent tree roots, both null until assigned.
    /// </summary>
    internal sealed class HuffmanTables {
        internal HuffmanNode LiteralRoot;
        internal HuffmanNode DistanceRoot;
        public HuffmanTables() {
        }
    }
}
