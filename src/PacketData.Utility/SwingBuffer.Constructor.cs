/*
 * Wraps a byte array, covering its full length, and starts at index 0.
 */
namespace PacketData.Utility
{
    public partial class SwingBuffer
    {
        public SwingBuffer(byte[] buffer)
        {
            this.buffer = buffer;
            this.length = buffer.Length;
            this.index = 0;
        }
    }
}
