/*
 * Two parse modes, numbered from one, so zero matches no member.
 */
namespace Compression
{
    internal enum ParseMode
    {
        Live = 1,
        Offline = 2
    }
}
