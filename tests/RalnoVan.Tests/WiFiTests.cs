/*
 * Tests the information-element parser, MAC address equality and the vendor lookup. Element builds
 * one element as id, length and data. BeaconElements chains such elements into a beacon body, with
 * the SSID first and a vendor element carrying a device name last. The parser is checked against
 * that full body and against a body whose declared length runs past the end of the buffer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests
{
    public class WiFiTests
    {
        /// <summary>
        /// The length byte is data.Length cast to byte, so data must stay under 256 bytes.
        /// </summary>
        internal static byte[] Element(byte id, params byte[] data) =>
            new[] { id, (byte)data.Length }.Concat(data).ToArray();

        internal static byte[] BeaconElements(string ssid, byte channel)
        {
            var wps = new List<byte> { 0x00, 0x50, 0xF2, 0x04, 0x10, 0x4A, 0x00, 0x01, 0x10 };
            byte[] name = Encoding.ASCII.GetBytes("Lobby AP");
            // The device name's length byte is taken from the encoded name, so changing the name
            // keeps the element consistent.
            wps.AddRange(new byte[] { 0x10, 0x11, 0x00, (byte)name.Length });
            wps.AddRange(name);
            // The channel argument goes into element 3 and into the first byte of element 61.
            return Element(0, Encoding.ASCII.GetBytes(ssid))
                .Concat(Element(1, 0x82, 0x84, 0x8B, 0x96, 0x0C, 0x12, 0x18, 0x24))
                .Concat(Element(3, channel))
                .Concat(Element(5, 0x00, 0x01, 0x01, 0x00))
                .Concat(Element(42, 0x02))
                .Concat(Element(61, new byte[] { channel, 0x05, 0x00 }.Concat(new byte[19]).ToArray()))
                .Concat(Element(48, 0x01, 0x00, 0x00, 0x0F, 0xAC, 0x04, 0x01, 0x00, 0x00, 0x0F, 0xAC, 0x04, 0x01, 0x00, 0x00, 0x0F, 0xAC, 0x02, 0x00, 0x00))
                .Concat(Element(221, wps.ToArray()))
                .ToArray();
        }

        [Fact]
        public void ParsesABeaconsInformationElements()
        {
            byte[] body = BeaconElements("Office", 6);
            Assert.Equal("Office", IEParser.ParseSsid(body));
            Assert.True(IEParser.ParseWpsPresent(body));
            PhyTypeSettings settings = IEParser.Parse(body);
            // The rates keep their listed order instead of being sorted.
            Assert.Equal(new[] { 1.0, 2.0, 5.5, 11.0, 6.0, 9.0, 12.0, 18.0 }, settings.ItsSupportedRates);
            Assert.Equal(6u, settings.ItsPrimaryChannel);
            Assert.True(settings.ItsUnderlyingPrimaryChannelValid);
            Assert.True(settings.ItsSecondaryChannelValid);
            // The secondary channel 10 is the primary channel 6 plus 4.
            Assert.Equal(10u, settings.ItsSecondaryChannel);
            Assert.Equal(ChannelWidthSupport.Forty, settings.ItsChannelWidth);
            Assert.True(settings.ItsProtectionEnabledFlag);
            Assert.True(settings.ItsBroadcastBufferedFramesFlag);
            Assert.False(settings.ItsDataBufferedFramesFlag);
            Assert.Equal(WlanAuthentication.WPA_2_PreShared, settings.ItsSecurityAuthentication);
            Assert.Equal("Lobby AP", settings.ItsDeviceName);
        }

        [Fact]
        public void ATruncatedElementEndsTheList()
        {
            // Element 3 declares five data bytes but only one follows, so parsing stops there. The
            // SSID before it is still read, while the channel stays 0 and security defaults to
            // Open.
            byte[] body = Element(0, Encoding.ASCII.GetBytes("Cafe")).Concat(new byte[] { 3, 5, 11 }).ToArray();
            Assert.Equal("Cafe", IEParser.ParseSsid(body));
            PhyTypeSettings settings = IEParser.Parse(body);
            Assert.Equal(0u, settings.ItsPrimaryChannel);
            Assert.Equal(WlanAuthentication.Open, settings.ItsSecurityAuthentication);
            // An SSID whose declared length runs past the buffer gives an empty string.
            Assert.Equal(string.Empty, IEParser.ParseSsid(new byte[] { 0, 9, 65 }));
        }

        [Fact]
        public void MacAddressesEqualByValue()
        {
            var address = new MacAddress(0x0050F2123456UL);
            Assert.Equal("00:50:F2:12:34:56", address.ToString());
            // Equality is by value, not by reference; the Distinct check below also needs equal
            // addresses to have matching hash codes.
            Assert.True(Equals(new MacAddress(0x0050F2123456UL), address));
            Assert.False(Equals(address, MacAddress.Unresolved()));
            // Two separate Unresolved instances compare equal, yet they differ from a real
            // address.
            Assert.True(Equals(MacAddress.Unresolved(), MacAddress.Unresolved()));
            Assert.Single(new[] { address, new MacAddress(0x0050F2123456UL) }.Distinct());
        }

        [Fact]
        public void VendorGeneratorNamesKnownPrefixesOnly()
        {
            var vendors = new VendorGenerator();
            Assert.Equal("Microsoft Corp.", vendors.GetVendor(new MacAddress(0x0050F2ABCDEFUL)));
            // An unknown prefix returns the UnknownVendor constant instead of null.
            Assert.Equal(VendorGenerator.UnknownVendor, vendors.GetVendor(new MacAddress(0x02AB00000001UL)));
        }
    }
}
