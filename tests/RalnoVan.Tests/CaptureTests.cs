/*
 * Tests the capture path and the capture controls. The first test writes eight radiotap frames
 * into a pcap file and points the replay environment variable at it. It then runs CaptureHandler
 * with an output file, checks the live counters, and parses that output with Dispatcher to check
 * frame order and checksum validity. The second test composes CaptureControlViewModel and checks
 * that applying a band replaces the channel list and selection and raises notifications in a set
 * order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using CaptureModule.Services;
using CaptureModule.ViewModels;
using Infrastructure.ViewModels;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Parser;
using PacketData.Utility;
using RalnoVan.Infrastructure.Events;
using Xunit;
using static RalnoVan.Tests.CaptureBuilder;

namespace RalnoVan.Tests
{
    public class CaptureTests
    {
        [Fact]
        public void CapturesTheStandInAdaptersFramesToAFile()
        {
            // The byte is flipped after WithFcs, so the stored checksum no longer matches. This
            // frame is expected to be the one bad packet and the one IsValid false entry.
            byte[] corrupted = WithFcs(DataToAp());
            corrupted[11] ^= 0x0F;
            byte[] retry = DataFromAp();
            // This sets a bit in the second frame-control byte of the frame named retry, the one
            // frame counted in ItsRetryCount.
            retry[1] |= 0x08;
            byte[][] frames =
            {
                RadioTap(WithFcs(Beacon("Office", 6)), 2, 2437, -40), RadioTap(WithFcs(ProbeRequest()), 2, 2437, -70),
                RadioTap(WithFcs(Rts()), 12, 2437, -50), RadioTap(WithFcs(Cts()), 12, 2437, -50), RadioTap(WithFcs(DataToAp()), 108, 2437, -50),
                RadioTap(WithFcs(Ack()), 12, 2437, -50), RadioTap(corrupted, 108, 2437, -50), RadioTap(WithFcs(retry), 108, 2437, -50),
            };
            // Link type 127 goes with the radiotap-wrapped frames. The counts asserted below match
            // these eight frames.
            Environment.SetEnvironmentVariable("RALNOVAN_AIRPCAP_REPLAY", Write(Pcap(127, frames)));
            string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pcap");

            var handler = new CaptureHandler();
            Assert.Equal("\\\\.\\airpcap00", Assert.Single(handler.ItsAdapterList).ItsName);
            handler.ItsSelectedChannel = 11;
            handler.ItsBondingValue = 1;
            Assert.True(handler.StartCaptureAsync(output).Result);
            Assert.True(handler.ItsCaptureActiveFlag);
            // The assertion shows that channel 11 with bonding value 1 is passed to the adapter as
            // (11, BondAbove).
            Assert.Equal(Tuple.Create(11u, RalnoVan.Capture.ChannelBondValuesEnum.BondAbove), handler.ItsAdapterList[0].GetChannel());
            // The loop polls for at most 200 × 25 ms = 5 s and stops early once all eight frames
            // are counted.
            for (int i = 0; i < 200 && handler.ItsCapturedPacketCount < frames.Length; i++)
                Thread.Sleep(25);
            handler.StopCapture();

            Assert.False(handler.ItsCaptureActiveFlag);
            // 8 = 2 management (beacon, probe) + 3 control (RTS, CTS, ACK) + 2 data + 1 bad. The
            // corrupted data frame counts only as bad, so data is 2 rather than 3.
            Assert.Equal(8, handler.ItsCapturedPacketCount);
            Assert.Equal(1, handler.ItsBadPacketCount);
            Assert.Equal(2, handler.ItsManagementPacketCount);
            Assert.Equal(3, handler.ItsControlPacketCount);
            Assert.Equal(2, handler.ItsDataPacketCount);
            Assert.Equal(1, handler.ItsRetryCount);

            var packets = new BlockingCollection<PacketDescriptor>();
            IByteReader reader = new CaptureFileReader(new CachedFileStream(output));
            new Dispatcher().parse(reader, packets, new ConcurrentDictionary<ulong, BssidDescriptor>(), new CancellationTokenSource());
            reader.Close();
            // The output keeps the input order, and the corrupted frame is still written, as the
            // seventh entry marked invalid.
            Assert.Equal(new[] { FrameSuperType.Management_Beacon, FrameSuperType.Management_ProbeRequest, FrameSuperType.Control_Rts, FrameSuperType.Control_Cts,
                                 FrameSuperType.Data, FrameSuperType.Control_Ack, FrameSuperType.Data, FrameSuperType.Data }, packets.Select(p => p.FrameSuperType).ToArray());
            Assert.Equal(new[] { true, true, true, true, true, true, false, true }, packets.Select(p => p.IsValid).ToArray());
        }

        [Fact]
        public void ApplyingABandHandsTheControlsANewChannelList()
        {
            // Only the listed types are composed, so CaptureControlViewModel's imports must all be
            // found among them.
            var controls = new CompositionContainer(new TypeCatalog(typeof(CaptureControlViewModel), typeof(CaptureHandler), typeof(CaptureFileSaver), typeof(EventAggregator),
                                                                    typeof(LoadingProgressNotifier), typeof(ProcessingProgressNotifier), typeof(CapturingProgressNotifier),
                                                                    typeof(ProgressNotificationViewModel))).GetExportedValue<CaptureControlViewModel>();
            List<string> twoGhz = controls.ItsAvailableChannelList;
            var raised = new List<string>();
            controls.PropertyChanged += (sender, args) => raised.Add(args.PropertyName);

            controls.ItsChannelBand = CaptureControlViewModel.ChannelBandEnum.FiveGhz;
            controls.Apply();

            // NotSame shows that Apply assigns a new list instance rather than changing the old
            // one in place.
            Assert.NotSame(twoGhz, controls.ItsAvailableChannelList);
            Assert.Equal("36", controls.ItsAvailableChannelList[0]);
            Assert.Equal("36", controls.ItsSelectedChannel);
            // The list change must be raised before the last selected-channel change, so a binding
            // sees the new list before it looks up the new selection.
            Assert.True(raised.IndexOf("ItsAvailableChannelList") < raised.LastIndexOf("ItsSelectedChannel"));
            controls.ItsChannelBand = CaptureControlViewModel.ChannelBandEnum.TwoGhz;
            controls.Apply();
            Assert.Contains("6", controls.ItsAvailableChannelList);
            // Going back to 2.4 GHz resets the selection to the first channel, "1".
            Assert.Equal("1", controls.ItsSelectedChannel);
        }
    }
}
