/*
 * Opens a capture file read-only while others may still read and write it, and records its length
 * at open.
 */
namespace PacketData.Utility
{
    using System.IO;

    public partial class NonCachedFileStream
    {
        public NonCachedFileStream(string path)
            : base(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
        {
            this.MAX_PROGRESS_MODIFIER = 1.0;
            this.totalLength = base.Length;
        }
    }
}
