/*
 * Runs the per-packet loop for a detected source. Each pass parses a header, the 802.11 frame and
 * a footer, then registers the BSSID and publishes the packet. Every descriptor is cloned from the
 * previous packet, so previous-packet states carry forward along the chain.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Microsoft.FSharp.Core;
using PacketData.Model;
using PacketData.Parser;
using PacketData.Utility;

internal static class ParserSteps
{
    /// <summary>
    /// A new closure is built for every packet because it is bound to that packet's fresh
    /// descriptor.
    /// </summary>
    internal static FSharpFunc<IByteReader, Tuple<PacketDescriptor, IByteReader>> BuildPacketParser(Dispatcher dispatcher, PacketSourceMetadata metadata, PacketDescriptor parserResult)
    {
        return dispatcher.CreatePacketParser(metadata, parserResult);
    }

    internal static void ReadPackets(Dispatcher dispatcher, IByteReader source, BlockingCollection<PacketDescriptor> packetDescriptors, CancellationTokenSource cancellationTokenSource, ConcurrentDictionary<ulong, BssidDescriptor> bssidDescriptors, PacketSourceMetadata metadata, PacketDescriptor previousPacket)
    {
        while (true)
        {
            PacketDescriptor parserResult = dispatcher.ClonePacketDescriptor(previousPacket);
            Tuple<PacketDescriptor, IByteReader> header = BuildPacketParser(dispatcher, metadata, parserResult).Invoke(source);
            // A zero captured length ends the loop. Cancellation is checked only after a header is
            // read, so that header is discarded.
            if (header.Item1.PacketNavigation.CapturedPacketLength == 0 || cancellationTokenSource.IsCancellationRequested)
            {
                break;
            }
            Tuple<PacketDescriptor, IByteReader> body = EightOhTwoElevenParser.parse80211Packet(header.Item1, header.Item2);
            PacketDescriptor packet = dispatcher.ParsePacketFooter(metadata, body.Item1, body.Item2).Item1;
            dispatcher.RegisterBssid(packet, bssidDescriptors);
            packetDescriptors.Add(packet);
            previousPacket = packet;
        }
    }
}
