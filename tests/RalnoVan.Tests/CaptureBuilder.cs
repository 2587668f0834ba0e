/*
 * Builds small capture files for the tests. Frame builders put a Header, made with Mac, in front
 * of fixed bodies, and WithFcs appends a checksum. RadioTap or Ppi then wraps a finished frame in
 * a radio header, and Pcap or PcapNg packs the wrapped packets into a file image. Write saves that
 * image under a unique name in the temp folder. Multi-byte fields come from BitConverter in
 * machine byte order (little-endian on x86/x64), while Mac writes addresses most significant byte
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PacketData.Utility;

namespace RalnoVan.Tests
{
    /// <summary>Builds small capture files (802.11 frames in radiotap, PPI or raw, in pcap or pcap-ng) for the tests.</summary>
    internal static class CaptureBuilder
    {
        internal const ulong Ap = 0x0050F2000001UL, Client = 0x001B77000002UL, Broadcast = 0xFFFFFFFFFFFFUL;

        /// <summary>
        /// This writes the most significant byte first: 0x010203040506 becomes 01 02 03 04 05 06.
        /// </summary>
        internal static byte[] Mac(ulong value) => Enumerable.Range(0, 6).Select(i => (byte)(value >> (8 * (5 - i)))).ToArray();

        /// <summary>
        /// The checksum comes from the frame plus four zero bytes, and Item1 of the result is
        /// appended as four bytes. Tests that corrupt a frame must do it after this call for the
        /// checksum to stop matching.
        /// </summary>
        internal static byte[] WithFcs(byte[] frame) =>
            frame.Concat(BitConverter.GetBytes(CrcGenerator.generateCrc32(frame.Concat(new byte[4]).ToArray()).Item1)).ToArray();

        /// <summary>
        /// At most three addresses are written, and the two trailing bytes are added only when
        /// three are given. Three addresses give 2+2+18+2 = 24 bytes, two give 16 (Rts) and one
        /// gives 10 (Cts, Ack).
        /// </summary>
        internal static byte[] Header(byte fc0, byte fc1, ushort duration, params ulong[] addresses)
        {
            var bytes = new List<byte> { fc0, fc1 };
            bytes.AddRange(BitConverter.GetBytes(duration));
            foreach (var address in addresses.Take(3)) bytes.AddRange(Mac(address));
            if (addresses.Length >= 3) bytes.AddRange(new byte[] { 0x10, 0x00 });
            return bytes.ToArray();
        }

        /// <summary>
        /// The body is eight zero bytes, four fixed bytes and then the element bytes built by
        /// WiFiTests.BeaconElements.
        /// </summary>
        internal static byte[] Beacon(string ssid, byte channel) =>
            Header(0x80, 0x00, 0, Broadcast, Ap, Ap)
                .Concat(new byte[8]).Concat(new byte[] { 0x64, 0x00, 0x11, 0x00 })
                .Concat(WiFiTests.BeaconElements(ssid, channel)).ToArray();

        internal static byte[] ProbeRequest() =>
            Header(0x40, 0x00, 0, Broadcast, Client, Broadcast).Concat(WiFiTests.Element(0)).ToArray();

        /// <summary>
        /// DataToAp addresses Ap, Client and Broadcast. DataFromAp addresses Client, Ap and Ap, and
        /// sets a different second frame-control byte.
        /// </summary>
        internal static byte[] DataToAp() => Header(0x08, 0x01, 44, Ap, Client, Broadcast).Concat(new byte[] { 0xAA, 0xAA, 0x03, 0, 0, 0, 0x08, 0x00 }).ToArray();

        internal static byte[] DataFromAp() => Header(0x08, 0x02, 44, Client, Ap, Ap).Concat(new byte[] { 0xAA, 0xAA, 0x03, 0, 0, 0, 0x08, 0x06 }).ToArray();

        internal static byte[] Rts() => Header(0xB4, 0x00, 300, Ap, Client);

        internal static byte[] Cts() => Header(0xC4, 0x00, 250, Client);

        internal static byte[] Ack(ulong receiver = Client) => Header(0xD4, 0x00, 0, receiver);

        /// <summary>Radiotap: flags (FCS at end), rate, channel, dBm signal.</summary>
        internal static byte[] RadioTap(byte[] frame, byte rateHalfMbps, ushort frequency, sbyte signal, bool badFcs = false)
        {
            // The length bytes at offset 2 start as zero and are filled in once the header size is
            // known.
            var header = new List<byte> { 0, 0, 0, 0 };
            header.AddRange(BitConverter.GetBytes((uint)(0x2 | 0x4 | 0x8 | 0x20)));
            // Flag 0x40 is added only when badFcs is set.
            header.Add((byte)(0x10 | (badFcs ? 0x40 : 0)));
            header.Add(rateHalfMbps);
            header.AddRange(BitConverter.GetBytes(frequency));
            // At 3000 MHz and above the channel flags are 0x0140. Below that, rates up to 22 other
            // than 12 and 18 give 0x00A0, and all others give 0x00C0. So rate 2 at 2437 gives
            // 0x00A0, while 12 and 108 give 0x00C0.
            header.AddRange(BitConverter.GetBytes((ushort)(frequency >= 3000 ? 0x0140 : rateHalfMbps <= 22 && rateHalfMbps != 12 && rateHalfMbps != 18 ? 0x00A0 : 0x00C0)));
            header.Add((byte)signal);
            byte[] bytes = header.ToArray();
            // The finished header is 4+4+1+1+2+2+1 = 15 bytes, so 15 is written at offset 2.
            BitConverter.GetBytes((ushort)bytes.Length).CopyTo(bytes, 2);
            return bytes.Concat(frame).ToArray();
        }

        /// <summary>PPI with an 802.11-common field (FCS present, rate, channel, signal and noise).</summary>
        internal static byte[] Ppi(byte[] frame, ushort rateHalfMbps, ushort frequency, sbyte signal, sbyte noise)
        {
            var common = new byte[20];
            BitConverter.GetBytes((ushort)0x0001).CopyTo(common, 8);
            BitConverter.GetBytes(rateHalfMbps).CopyTo(common, 10);
            BitConverter.GetBytes(frequency).CopyTo(common, 12);
            BitConverter.GetBytes((ushort)(frequency < 3000 ? 0x00C0 : 0x0140)).CopyTo(common, 14);
            common[18] = (byte)signal;
            common[19] = (byte)noise;
            var header = new List<byte> { 0, 0 };
            // The header length covers the 8-byte packet header, the 4-byte field header and the
            // 20-byte field: 32.
            header.AddRange(BitConverter.GetBytes((ushort)(8 + 4 + common.Length)));
            header.AddRange(BitConverter.GetBytes(105u));
            header.AddRange(BitConverter.GetBytes((ushort)2));
            header.AddRange(BitConverter.GetBytes((ushort)common.Length));
            header.AddRange(common);
            return header.Concat(frame).ToArray();
        }

        /// <summary>
        /// The file starts with a 24-byte global header: magic, version 2.4, eight zero bytes, snap
        /// length 65535 and the link type. Each record then has a fixed seconds value,
        /// microseconds, and the packet length written twice for captured and original length.
        /// </summary>
        internal static byte[] Pcap(uint linkType, IEnumerable<byte[]> packets)
        {
            var file = new List<byte>();
            file.AddRange(BitConverter.GetBytes(0xA1B2C3D4u));
            file.AddRange(BitConverter.GetBytes((ushort)2));
            file.AddRange(BitConverter.GetBytes((ushort)4));
            file.AddRange(new byte[8]);
            file.AddRange(BitConverter.GetBytes(65535u));
            file.AddRange(BitConverter.GetBytes(linkType));
            uint microseconds = 0;
            foreach (var packet in packets)
            {
                file.AddRange(BitConverter.GetBytes(1700000000u));
                // The increment happens before the write, so the first packet is stamped 1000 µs,
                // the second 2000, and so on.
                file.AddRange(BitConverter.GetBytes(microseconds += 1000));
                file.AddRange(BitConverter.GetBytes((uint)packet.Length));
                file.AddRange(BitConverter.GetBytes((uint)packet.Length));
                file.AddRange(packet);
            }
            return file.ToArray();
        }

        internal static byte[] Block(uint type, byte[] body)
        {
            // The body is padded up to a multiple of four, and the total length, written both
            // before and after the body, adds 12 bytes for those fields and the type. A 13-byte
            // body pads to 16, giving a length of 28.
            int padded = (body.Length + 3) / 4 * 4;
            uint length = (uint)(12 + padded);
            return BitConverter.GetBytes(type).Concat(BitConverter.GetBytes(length)).Concat(body).Concat(new byte[padded - body.Length]).Concat(BitConverter.GetBytes(length)).ToArray();
        }

        internal static byte[] PcapNg(ushort linkType, IEnumerable<byte[]> packets, bool withNameResolutionBlock = false)
        {
            var file = new List<byte>();
            // This section header holds the byte-order magic, version bytes 1,0,0,0 and an
            // all-ones section length. It is followed by one interface description carrying the
            // link type and snap length.
            file.AddRange(Block(0x0A0D0D0A, BitConverter.GetBytes(0x1A2B3C4Du).Concat(new byte[] { 1, 0, 0, 0 }).Concat(BitConverter.GetBytes(ulong.MaxValue)).ToArray()));
            file.AddRange(Block(1, BitConverter.GetBytes(linkType).Concat(new byte[2]).Concat(BitConverter.GetBytes(65535u)).ToArray()));
            if (withNameResolutionBlock)
                file.AddRange(Block(4, new byte[4]));
            ulong microseconds = 1700000000000000UL;
            foreach (var packet in packets)
            {
                // The timestamp is split into high and low 32-bit words, and each packet is 1000
                // µs after the previous one.
                microseconds += 1000;
                var body = new List<byte>();
                body.AddRange(BitConverter.GetBytes(0u));
                body.AddRange(BitConverter.GetBytes((uint)(microseconds >> 32)));
                body.AddRange(BitConverter.GetBytes((uint)microseconds));
                body.AddRange(BitConverter.GetBytes((uint)packet.Length));
                body.AddRange(BitConverter.GetBytes((uint)packet.Length));
                body.AddRange(packet);
                file.AddRange(Block(6, body.ToArray()));
                // With the option set, one extra type-5 block follows every packet block, which
                // gives readers blocks to skip between packets.
                if (withNameResolutionBlock)
                    file.AddRange(Block(5, new byte[12]));
            }
            return file.ToArray();
        }

        /// <summary>
        /// The file is left in the temp folder after the call, and the returned path is how the
        /// caller finds it.
        /// </summary>
        internal static string Write(byte[] bytes, string extension = ".pcap")
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }
}
