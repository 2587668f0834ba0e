/*
 * Checks how the packet table turns one packet descriptor into display values, and how its column
 * visibility persists. The first test fills every field of a ManagedPacketDescriptor and reads
 * each column back through PacketDescriptorValues.ValueOf, passing an alias lookup as a delegate,
 * so a mismatch points at one column's formatting. The second test writes a visibility flag
 * through one DataGridSettingsHandler and reads it through fresh handlers over the same file. This
 * shows that values survive a new accessor and stay apart per table name.
 */
using System;
using System.IO;
using System.Linq;
using Infrastructure.Models;
using Infrastructure.Services;
using PacketsModule.ViewModels;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests
{
    public class PacketsTableTests
    {
        [Fact]
        public void EachColumnShowsItsValueOfAKnownPacket()
        {
            // The tick counts are chosen so the formatted strings come out exact: 1234560 ticks is
            // 0.123456 s, which gives the six-digit fraction in the timestamp, and 15000 ticks is
            // 1.5 ms, which shows as 0.001500.
            var packet = new ManagedPacketDescriptor
            {
                ItsPacketCount = 7, ItsTimeStamp = new DateTime(2026, 1, 1, 9, 30, 15).AddTicks(1234560), ItsTimeDelta = TimeSpan.FromTicks(15000),
                ItsSsid = "Office", ItsBssidMacAddress = new MacAddress(CaptureBuilder.Ap), ItsClientMacAddress = new MacAddress(CaptureBuilder.Client),
                ItsReceiverMacAddress = new MacAddress(CaptureBuilder.Ap), ItsTransmitterMacAddress = new MacAddress(CaptureBuilder.Client),
                ItsSourceMacAddress = new MacAddress(CaptureBuilder.Client), ItsDestinationMacAddress = new MacAddress(CaptureBuilder.Broadcast),
                ItsRssi = -61, ItsRetryFlag = true, SubframeType = IEEE80211FrameSupertypeEnumeration.QosData, ItsFrameType = 2, ItsDataRate = 54, ItsChannel = 6,
                ItsByteCount = 120, ItsBssidVendor = "Microsoft Corp.", ItsClientVendor = "Intel Corporate", ItsProblemFlags = 1,
            };
            // The alias lookup answers only for the AP address and gives null for any other BSSID;
            // ValueOf shows null as an empty string, as the later check with a lookup that always
            // returns null confirms.
            object Value(PacketDescriptorValueEnum value) => PacketDescriptorValues.ValueOf(packet, value, bssid => bssid == CaptureBuilder.Ap ? "Lobby" : null);

            // Types matter to Assert.Equal: the row number and channel must come back as unsigned
            // integers, the data rate as a double and the RSSI as an int.
            Assert.Equal(7u, Value(PacketDescriptorValueEnum.RowNumber));
            Assert.Equal("09:30:15.123456", Value(PacketDescriptorValueEnum.TimeStamp));
            Assert.Equal("0.001500", Value(PacketDescriptorValueEnum.TimeDelta));
            Assert.Equal("Lobby", Value(PacketDescriptorValueEnum.ApAlias));
            Assert.Equal("00:50:F2:00:00:01", Value(PacketDescriptorValueEnum.Bssid));
            Assert.Equal("00:1B:77:00:00:02", Value(PacketDescriptorValueEnum.Client));
            Assert.Equal("00:50:F2:00:00:01", Value(PacketDescriptorValueEnum.ReceiverAddress));
            Assert.Equal("00:1B:77:00:00:02", Value(PacketDescriptorValueEnum.TransmitterAddress));
            Assert.Equal("00:1B:77:00:00:02", Value(PacketDescriptorValueEnum.SourceAddress));
            Assert.Equal("FF:FF:FF:FF:FF:FF", Value(PacketDescriptorValueEnum.DestinationAddress));
            Assert.Equal(6u, Value(PacketDescriptorValueEnum.Channel));
            Assert.Equal(54.0, Value(PacketDescriptorValueEnum.DataRate));
            Assert.Equal(-61, Value(PacketDescriptorValueEnum.Rssi));
            Assert.Equal("Office", Value(PacketDescriptorValueEnum.Ssid));
            // A set retry flag is shown as the single letter R.
            Assert.Equal("R", Value(PacketDescriptorValueEnum.Retry));
            Assert.Equal("QosData", Value(PacketDescriptorValueEnum.SubframeType));
            Assert.Equal("Microsoft Corp.", Value(PacketDescriptorValueEnum.BssidVendor));
            Assert.Equal("Intel Corporate", Value(PacketDescriptorValueEnum.ClientVendor));
            // An ItsProblemFlags value of 1 is reported as true in the Invalid column.
            Assert.Equal(true, Value(PacketDescriptorValueEnum.Invalid));
            Assert.Equal(string.Empty, PacketDescriptorValues.ValueOf(packet, PacketDescriptorValueEnum.ApAlias, bssid => null));
            // Tooltips are looked up by the column header text, not by the enum value.
            Assert.Equal("The station that sent the packet over the air", PacketDescriptorValues.TooltipOf("Transmitter Address"));
        }

        [Fact]
        public void ColumnSettingsRoundTripThroughTheSettingsFile()
        {
            // A fresh GUID folder gives each run its own settings file, so no values from an
            // earlier run leak in.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "settings.txt");
            new DataGridSettingsHandler(new AppSettingsAccessor(path), "PacketsTable").SetColumnVisibility("BSSID Vendor", false);
            var reopened = new DataGridSettingsHandler(new AppSettingsAccessor(path), "PacketsTable");
            // The reopened handler reads the hidden flag from the file, not from the first
            // handler's memory.
            Assert.False(reopened.GetColumnVisibility("BSSID Vendor", true));
            // A column that was never set falls back to the default passed in, here true.
            Assert.True(reopened.GetColumnVisibility("Client Vendor", true));
            // The same column name under another table name is a separate setting, so it still
            // gets its default.
            Assert.True(new DataGridSettingsHandler(new AppSettingsAccessor(path), "OtherTable").GetColumnVisibility("BSSID Vendor", true));
        }
    }
}
