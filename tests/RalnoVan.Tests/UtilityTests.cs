/*
 * Tests the byte readers and the CRC-32 helper against small files of known content. Sequence
 * fills the bytes with 1, 2, 3 and so on, so every expected array shows exactly which file offsets
 * were read, peeked or skipped. The cached reader is built with a second argument of 4 so that ten
 * bytes span several buffers. The tests also check short reads at end of file and progress as a
 * percentage.
 */
using System;
using System.IO;
using PacketData.Utility;
using Xunit;

namespace RalnoVan.Tests
{
    public class UtilityTests
    {
        /// <summary>
        /// Writes the bytes to a new temp file and returns its path for the reader under test.
        /// </summary>
        private static string WriteFile(byte[] bytes)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private static byte[] Sequence(int count)
        {
            var bytes = new byte[count];
            // Using i + 1 makes the byte at offset 0 read as 1, so a missing or repeated byte
            // shows at once.
            for (int i = 0; i < count; i++) bytes[i] = (byte)(i + 1);
            return bytes;
        }

        [Fact]
        public void CachedReaderReadsPeeksSkipsAcrossChunksAndStopsAtTheEnd()
        {
            string path = WriteFile(Sequence(10));
            IByteReader reader = new CaptureFileReader(new CachedFileStream(path, 4));
            Assert.Equal(new byte[] { 1, 2, 3 }, reader.PeekBytes(3, false));
            Assert.Equal(new byte[] { 1, 2, 3 }, reader.ReadBytes(3, false));
            // The first argument skips bytes 4 and 5 before reading two, so the result is 6 and 7.
            Assert.Equal(new byte[] { 6, 7 }, reader.ReadBytes(2, 2, false));
            // Only three bytes remain, so a request for five returns those three instead of
            // failing, and progress is then 100 percent.
            Assert.Equal(new byte[] { 8, 9, 10 }, reader.ReadBytes(5, false));
            Assert.Equal(100.0, reader.GetProgress, 3);
            // At end of file a read gives an empty array.
            Assert.Empty(reader.ReadBytes(2, false));
            reader.Close();
        }

        [Fact]
        public void APeekPastBothBuffersGivesWhatTheyHoldAndLosesNothing()
        {
            string path = WriteFile(Sequence(10));
            IByteReader reader = new CaptureFileReader(new CachedFileStream(path, 4));
            reader.ReadBytes(3, false);
            // After three bytes have been read, a peek for six returns only five, which is all the
            // buffers hold. The read of six that follows still returns six, so the peek consumed
            // nothing.
            Assert.Equal(new byte[] { 4, 5, 6, 7, 8 }, reader.PeekBytes(6, false));
            Assert.Equal(new byte[] { 4, 5, 6, 7, 8, 9 }, reader.ReadBytes(6, false));
            reader.Close();
        }

        [Fact]
        public void NonCachedReaderReturnsOnlyWhatTheFileHolds()
        {
            string path = WriteFile(Sequence(5));
            IByteReader reader = new CaptureFileReader(new NonCachedFileStream(path));
            reader.ReadBytes(3, false);
            // Reading three of five bytes gives 60 percent.
            Assert.Equal(60.0, reader.GetProgress, 3);
            Assert.Equal(new byte[] { 4, 5 }, reader.PeekBytes(4, false));
            Assert.Equal(new byte[] { 4, 5 }, reader.ReadBytes(4, false));
            Assert.Empty(reader.ReadBytes(1, false));
            reader.Close();
        }

        [Fact]
        public void BigEndianReaderReversesOnlyWhenAsked()
        {
            string path = WriteFile(Sequence(4));
            IByteReader reader = new CaptureFileReader(new CachedFileStream(path));
            reader.Endianness = PacketData.Model.Enum.EndiannessType.BigEndian;
            // With big-endian set, passing true reverses the two bytes and passing false leaves
            // them in file order.
            Assert.Equal(new byte[] { 2, 1 }, reader.ReadBytes(2, true));
            Assert.Equal(new byte[] { 3, 4 }, reader.ReadBytes(2, false));
            reader.Close();
        }

        [Fact]
        public void Crc32AcceptsAFrameWithItsFcsAndRejectsACorruptedOne()
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes("123456789");
            var frame = new byte[body.Length + 4];
            Array.Copy(body, frame, body.Length);
            Array.Copy(BitConverter.GetBytes(0xCBF43926u), 0, frame, body.Length, 4);
            // generateCrc32 returns the CRC in Item1 and, in Item2, whether it matches the frame's
            // trailing four bytes; one flipped bit in the body makes Item2 false.
            var good = CrcGenerator.generateCrc32(frame);
            Assert.Equal(0xCBF43926u, good.Item1);
            Assert.True(good.Item2);
            frame[2] ^= 0x10;
            Assert.False(CrcGenerator.generateCrc32(frame).Item2);
        }
    }
}
