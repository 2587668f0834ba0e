/*
 * Adapts an IFileStream to IByteReader. The offset-free ReadBytes and PeekBytes forward to their
 * offset overloads with ZERO_OFFSET, while progress and Close pass straight through to the stream.
 * Byte order starts little endian and can be changed through Endianness.
 */
namespace PacketData.Utility
{
    using PacketData.Model.Enum;

    public partial class CaptureFileReader
    {
        public CaptureFileReader(IFileStream fileStream)
        {
            this.fileStream = fileStream;
            this.ZERO_OFFSET = 0;
            this.byteOrder = EndiannessType.LittleEndian;
        }

        double IByteReader.GetProgress => this.fileStream.GetProgress;

        byte[] IByteReader.ReadBytes(int numBytes, bool applyByteOrder) =>
            ((IByteReader) this).ReadBytes(numBytes, this.ZERO_OFFSET, applyByteOrder);

        byte[] IByteReader.PeekBytes(int numBytes, bool applyByteOrder) =>
            ((IByteReader) this).PeekBytes(numBytes, this.ZERO_OFFSET, applyByteOrder);

        EndiannessType IByteReader.Endianness
        {
            get => this.byteOrder;
            set => this.byteOrder = value;
        }

        void IByteReader.Close() => this.fileStream.Close();
    }
}
