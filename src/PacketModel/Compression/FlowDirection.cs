/*
 * Names a traffic direction; Both, at three, equals Incoming plus Outgoing.
 */
namespace Compression
{
    internal enum FlowDirection
    {
        Unknown = 0,
        Incoming = 1,
        Outgoing = 2,
        Both = 3
    }
}
