/*
 * Checks the packet filter service in four ways: against hand-built packets, by refusing
 * unreadable queries, by comparing the display-filter text it builds with what an external reader
 * selects from the same capture, and through the export that launches the program the registry
 * names. Compose adds the filter parts to the packet model catalog, so each test gets its own
 * container, service and working collection. Filtered runs one filter pass and reads the packet
 * numbers that survive it. Filters stay in force until removed, so each step in
 * EachFilterKeepsTheRightPackets removes what it added before the next one. The export test writes
 * to the current user's registry and deletes its key in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Filters.Interfaces;
using Filters.Models;
using Filters.Services;
using Filters.ViewModels;
using Infrastructure.Models;
using Infrastructure.Services;
using Microsoft.Win32;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Services;
using RalnoVan.UnilyticsLogger;
using RalnoVan.WiFi.Models;
using Xunit;
using static RalnoVan.Tests.CaptureBuilder;

namespace RalnoVan.Tests
{
    [Collection("Model")]
    public class FilterTests
    {
        /// <summary>
        /// Both types are found by full name in the assembly that holds PacketsFilterService and
        /// are used only as Type objects: they are added to the catalog, and the dispatcher is also
        /// fetched and invoked through reflection.
        /// </summary>
        private static readonly Type BuilderType = typeof(PacketsFilterService).Assembly.GetType("Filters.Services.WiresharkFiltersBuilder");
        private static readonly Type DispatcherType = typeof(PacketsFilterService).Assembly.GetType("Filters.Services.WiresharkExportDispatcher");

        private static CompositionContainer Compose() => PacketModelTests.Compose(
            typeof(PacketsFilterService), typeof(PrimaryFiltersViewModel), typeof(SubframeFilterViewModel), BuilderType, DispatcherType,
            typeof(RegistryIO), typeof(LocalUnilyticsLogger));

        /// <summary>
        /// The transmitter is always the client and the receiver the BSSID; the BSSID vendor
        /// follows the SSID, and every client vendor is the same, which the vendor filters below
        /// rely on. ItsFrameType keeps bits 2 and 3 of the supertype value, so a low nibble of
        /// 0b1000 gives 2. invalid sets problem flag 1, and each id adds one second to the
        /// timestamp.
        /// </summary>
        private static ManagedPacketDescriptor Packet(uint id, uint channel, ulong bssid, ulong client, double rate, int rssi, string ssid, IEEE80211FrameSupertypeEnumeration type, bool invalid = false) =>
            new ManagedPacketDescriptor
            {
                ItsPacketCount = id, ItsChannel = channel, ItsDataRate = rate, ItsRssi = rssi, ItsSsid = ssid,
                ItsBssidMacAddress = new MacAddress(bssid), ItsClientMacAddress = new MacAddress(client),
                ItsTransmitterMacAddress = new MacAddress(client), ItsReceiverMacAddress = new MacAddress(bssid),
                ItsBssidVendor = ssid == "Office" ? "Microsoft Corp." : "Cisco Systems, Inc", ItsClientVendor = "Intel Corporate",
                SubframeType = type, ItsFrameType = ((uint)type & 0xF) >> 2, ItsProblemFlags = (byte)(invalid ? 1 : 0),
                ItsTimeStamp = new DateTime(2026, 1, 1).AddSeconds(id),
            };

        /// <summary>
        /// Waits for the filter pass, then returns the ItsPacketCount of each packet left in the
        /// working collection, in that collection's order.
        /// </summary>
        private static uint[] Filtered(IPacketsFilterService service, IPacketCollectionContainer container)
        {
            service.FilterWorkingPacketCollection().Wait();
            return container.ItsWorkingPacketCollection.Select(p => p.ItsPacketCount).ToArray();
        }

        [Fact]
        public void EachFilterKeepsTheRightPackets()
        {
            var composed = Compose();
            var container = composed.GetExportedValue<IPacketCollectionContainer>();
            var service = composed.GetExportedValue<IPacketsFilterService>();
            const ulong other = 0x00409600AAAAUL;
            container.InitializeManaged(new List<IPacketDescriptor>
            {
                Packet(1, 1, Ap, Client, 54, -40, "Office", IEEE80211FrameSupertypeEnumeration.QosData),
                Packet(2, 6, Ap, Client, 6, -70, "Office", IEEE80211FrameSupertypeEnumeration.Beacon),
                Packet(3, 6, other, 0x001B77000009UL, 24, -85, "Guest", IEEE80211FrameSupertypeEnumeration.QosData, invalid: true),
                Packet(4, 11, other, Client, 1, -60, "Guest", IEEE80211FrameSupertypeEnumeration.Ack),
            }, new Dictionary<ulong, string>());

            // Channel 1 is left out, so packets 2, 3 and 4 remain, and the accepted text is
            // returned as given.
            Assert.True(service.TryAddingChannelFilter("6, 11", out string channels));
            Assert.Equal("6, 11", channels);
            Assert.Equal(new uint[] { 2, 3, 4 }, Filtered(service, container));
            service.RemoveChannelFilter();

            // The dashed lowercase address comes back colon-separated and upper case. Two included
            // addresses form a union: the first takes packets 1 and 2 but not 4, which shares
            // their client, so it matches on BSSID; the second takes packet 3 by its client.
            Assert.True(service.TryAddingMacFilter("00-50-f2-00-00-01", true, out string mac));
            Assert.Equal("00:50:F2:00:00:01", mac);
            Assert.True(service.TryAddingMacFilter("00:1b:77:00:00:09", true, out _));
            Assert.Equal(new uint[] { 1, 2, 3 }, Filtered(service, container));
            // An excluded three-octet prefix empties the whole set, so exclusion overrides the
            // inclusions and reaches more packets than packet 3.
            Assert.True(service.TryAddingMacFilter("00:1B:77", false, out _));
            Assert.Empty(Filtered(service, container));
            // Each removal names the address and the include flag it was added with; the
            // upper-case form removes an entry that was added in lower case.
            service.RemoveMacFilter("00:1B:77", false);
            service.RemoveMacFilter(mac, true);
            service.RemoveMacFilter("00:1B:77:00:00:09", true);

            // ">=24" keeps rates 54 and 24, packets 1 and 3. The next call replaces it rather than
            // adding a second rate filter: excluding exactly 24 keeps every rate but packet 3's,
            // giving 1, 2 and 4.
            Assert.True(service.TryAddingDataRateFilter(">=24", true));
            Assert.Equal(new uint[] { 1, 3 }, Filtered(service, container));
            Assert.True(service.TryAddingDataRateFilter("24", false));
            Assert.Equal(new uint[] { 1, 2, 4 }, Filtered(service, container));
            service.RemoveDataRateFilter();

            // The range reads low:high; -70 and -60 fall inside it, while -40 and -85 do not.
            Assert.True(service.TryAddingRssiFilter("-80:-50", true));
            Assert.Equal(new uint[] { 2, 4 }, Filtered(service, container));
            service.RemoveRssiFilter();

            // The lowercase fragment matches the vendor text Packet gives the two Guest packets,
            // so matching ignores case and accepts a substring.
            Assert.True(service.TryAddingSsidVendorFilter("cisco", true));
            Assert.Equal(new uint[] { 3, 4 }, Filtered(service, container));
            service.RemoveSsidVendorFilter("cisco", true);
            // Every packet carries the same client vendor, so excluding it leaves nothing.
            Assert.True(service.TryAddingClientVendorFilter("intel", false));
            Assert.Empty(Filtered(service, container));
            service.RemoveClientVendorFilter("intel", false);

            // With the beacon and the other-data entry selected, only packet 2 passes: the QoS
            // data packets 1 and 3 are not taken by the other-data entry, and the ACK is not
            // selected.
            service.AddSubframeFilter(IEEE80211FrameSupertypeEnumeration.Beacon, "Beacon");
            service.AddOtherSubframesFilter(IEEE80211FrameTypeEnumeration.Data);
            Assert.Equal(new uint[] { 2 }, Filtered(service, container));
            service.RemoveSubframeFilters();

            // Hiding invalid packets removes only packet 3, the one built with a problem flag; no
            // earlier filter is still active here.
            Assert.True(service.TryAddingInvalidPacketFilter(false));
            Assert.Equal(new uint[] { 1, 2, 4 }, Filtered(service, container));
        }

        /// <summary>
        /// NoInlining keeps the synchronizer's only reference inside this call, so once it returns
        /// nothing in the test holds it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference UnheldSynchronizer() => new WeakReference(new SelectedGroupTypeSynchronizer());

        [Fact]
        public void GroupTypeSynchronizersShareTheChangeAndAnUnheldOneIsLetGo()
        {
            var listening = new SelectedGroupTypeSynchronizer();
            int heard = 0;
            listening.SelectedGroupTypeChanged += (sender, args) => heard++;
            WeakReference unheld = UnheldSynchronizer();
            // Two collections with pending finalizers run between them give the collector every
            // chance to free the unheld instance before IsAlive is checked.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            Assert.False(unheld.IsAlive);
            // A fresh, unheld instance sets the opposite of the listener's current group type, so
            // the value always changes, and the listener's event must still fire.
            new SelectedGroupTypeSynchronizer().ItsSelectedGroupType = listening.ItsSelectedGroupType == Filters.Models.RadioGroups.GroupType.Bssid
                ? Filters.Models.RadioGroups.GroupType.Client : Filters.Models.RadioGroups.GroupType.Bssid;
            Assert.True(heard > 0);
        }

        [Fact]
        public void QueriesThatCantBeReadAreRefused()
        {
            var service = Compose().GetExportedValue<IPacketsFilterService>();
            // Each query is refused: a word for a channel, a descending channel range, a non-hex
            // octet, a word for a rate, an RSSI range with its high end first, and a blank vendor
            // string.
            Assert.False(service.TryAddingChannelFilter("six", out _));
            Assert.False(service.TryAddingChannelFilter("11-6", out _));
            Assert.False(service.TryAddingMacFilter("00:5G:F2", true, out _));
            Assert.False(service.TryAddingDataRateFilter("fast", true));
            Assert.False(service.TryAddingRssiFilter("-50:-80", true));
            Assert.False(service.TryAddingSsidVendorFilter("  ", true));
        }

        /// <summary>
        /// Runs the external reader on file with FCS checking on and the given display filter,
        /// printing one 1-based frame number per line. Standard output is read to its end before
        /// waiting, so a full pipe cannot block the exit, and a non-zero exit fails the test with
        /// the reader's error text.
        /// </summary>
        private static uint[] Tshark(string file, string filter)
        {
            var start = new ProcessStartInfo("tshark", $"-o wlan.check_fcs:TRUE -r \"{file}\" -Y \"{filter}\" -T fields -e frame.number")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, process.StandardError.ReadToEnd());
                return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(uint.Parse).ToArray();
            }
        }

        [Fact]
        public void DisplayFiltersSelectWhatTheServiceSelects()
        {
            // Flipping bits in byte 12 after the FCS is appended leaves a frame whose checksum no
            // longer matches, so both sides must treat it as invalid.
            byte[] corrupted = WithFcs(DataFromAp());
            corrupted[12] ^= 0x55;
            string file = Write(Pcap(127, new[]
            {
                RadioTap(WithFcs(Beacon("Office", 6)), 2, 2437, -40),
                RadioTap(WithFcs(ProbeRequest()), 2, 2412, -75),
                RadioTap(WithFcs(DataToAp()), 108, 2437, -61),
                RadioTap(corrupted, 108, 2437, -62),
                RadioTap(WithFcs(DataFromAp()), 48, 2462, -55),
            }));
            var composed = Compose();
            composed.GetExportedValue<PacketParser>().OpenFileAsync(file).Wait();
            var container = composed.GetExportedValue<IPacketCollectionContainer>();
            var service = composed.GetExportedValue<IPacketsFilterService>();
            var primary = composed.GetExportedValue<PrimaryFiltersViewModel>();
            var subframes = composed.GetExportedValue<SubframeFilterViewModel>();
            // The builder comes from the generic GetExportedValue<T>(), called through reflection
            // with IWiresharkFiltersBuilder as T.
            var builder = (IWiresharkFiltersBuilder)typeof(CompositionContainer).GetMethod("GetExportedValue", Type.EmptyTypes).MakeGenericMethod(typeof(IWiresharkFiltersBuilder)).Invoke(composed, null);

            // Compares the service's surviving packet numbers with the frame numbers the reader
            // selects for filter, so ItsPacketCount must count from 1 in file order; an empty
            // expected set is rejected, so the comparison cannot pass with nothing selected.
            void Check(string filter)
            {
                uint[] expected = Filtered(service, container);
                Assert.NotEmpty(expected);
                Assert.Equal(expected, Tshark(file, filter));
            }

            // Channel 6 or 11 with RSSI at or below -50 drops the -40 beacon and the probe on 2412
            // MHz, leaving the three data frames.
            Assert.True(primary.AddFilter(FilterElementType.Channel, "6,11", true));
            Assert.True(primary.AddFilter(FilterElementType.Rssi, "<=-50", true));
            Check(builder.BuildPrimaryFilter());
            Assert.True(primary.AddFilter(FilterElementType.DataRate, "1", false));
            Assert.True(primary.AddFilter(FilterElementType.SsidOrVendor, "Office", true));
            Check(builder.BuildPrimaryFilter());
            // Turning invalid packets off drops the corrupted frame, and its filter text is joined
            // to the primary filter with &&.
            primary.ItsShowInvalidPacketsFlag = false;
            Check(builder.BuildPrimaryFilter() + " && " + builder.BuildInvalidFilter());
            subframes.Select("Beacon", "Data", "Other Control").Wait();
            Check(builder.BuildPrimaryFilter() + " && " + builder.BuildInvalidFilter() + " && " + builder.BuildSubframeFilter());
            // Select with no names clears the subframe choice before the time filter is checked.
            subframes.Select().Wait();
            Assert.True(primary.AddFilter(FilterElementType.Mac, "00:1B:77", true));
            Check(builder.BuildPrimaryFilter() + " && " + builder.BuildInvalidFilter() + " && " + builder.BuildTimeFilter());
        }

        [Fact]
        public void ExportStartsTheProgramTheRegistryNames()
        {
            var composed = Compose();
            var events = composed.GetExportedValue<IEventAggregator>();
            // The dispatcher is fetched by reflection as dynamic, and its Export method is invoked
            // through DispatcherType.
            dynamic dispatcher = typeof(CompositionContainer).GetMethod("GetExportedValue", Type.EmptyTypes).MakeGenericMethod(DispatcherType).Invoke(composed, null);
            const string key = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\wireshark.exe";
            var told = new List<string>();
            events.GetEvent<UserMessageEvent>().Subscribe(told.Add);
            // With no registry entry, Export returns null and publishes one user message
            // containing "not found".
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
            Assert.Null(DispatcherType.GetMethod("Export").Invoke(dispatcher, null));
            Assert.Contains("not found", Assert.Single(told));

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string program = Path.Combine(folder, "wireshark");
            string record = Path.Combine(folder, "arguments");
            // The script writes each argument it receives on its own line to record, so the test
            // can read back how it was started; chmod makes it executable.
            File.WriteAllText(program, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"" + record + "\"\n");
            Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();
            using (RegistryKey entry = Registry.CurrentUser.CreateSubKey(key))
                entry.SetValue(string.Empty, program);
            try
            {
                string capture = Write(Pcap(127, EngineTests.Conversation()));
                // The dispatcher learns the capture path from PacketsReadyEvent and launches the
                // program on the export request.
                events.GetEvent<PacketsReadyEvent>().Publish(capture);
                events.GetEvent<WiresharkExportRequestedEvent>().Publish(null);
                // Polls up to 100 times at 50 ms, about 5 s, for the record file, then waits 100
                // ms more for the script to finish writing it.
                for (int i = 0; i < 100 && !File.Exists(record); i++)
                    Thread.Sleep(50);
                Thread.Sleep(100);
                string[] arguments = File.ReadAllLines(record);
                // The first four arguments turn FCS checking on and open the capture.
                Assert.Equal(new[] { "-o", "wlan.check_fcs:TRUE", "-r", capture }, arguments.Take(4).ToArray());
            }
            finally
            {
                // Removes the key even when an assertion fails, so later runs start without it.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }
    }
}
