/*
 * Grades signal strength as None, Low, Medium or High, using 0, 1, 2 and 4.
 */
namespace Compression
{
    internal enum SignalStrength
    {
        None = 0,
        Low = 1,
        Medium = 2,
        High = 4
    }
}
