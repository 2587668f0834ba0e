/*
 * Pairs an untyped value with the direction of flow it belongs to.
 */
namespace Compression
{
    internal struct DirectedValue
    {
        public FlowDirection Flow;

        public object Value;
    }
}
