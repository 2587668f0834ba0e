/*
 * Ranks error severity from NoError at zero up to Fatal at four.
 */
namespace Compression
{
    internal enum ErrorSeverity
    {
        NoError = 0,
        Minor = 1,
        Major = 2,
        Critical = 3,
        Fatal = 4
    }
}
