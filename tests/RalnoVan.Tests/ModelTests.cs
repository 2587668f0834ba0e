/*
 * Checks the F# packet records the engine uses: the defaults a new PacketDescriptor carries, and
 * that the records and their F# lists compare, hash and order by value, field by field in
 * declaration order. Plcp fixes every PlcpInfo field except FCS presence, rate, RSSI and channel,
 * so each case below varies only those.
 */
using Microsoft.FSharp.Collections;
using PacketData.Model;
using PacketData.Model.Enum;
using Xunit;

namespace RalnoVan.Tests
{
    public class ModelTests
    {
        [Fact]
        public void FreshPacketDescriptorCarriesTheDefaults()
        {
            var pd = new PacketDescriptor();
            // The channel number defaults to 1, while every address, flag, list and BSSID starts
            // at zero, false or empty.
            Assert.Equal(new MacAddresses(0, 0, 0, 0), pd.MacAddresses);
            Assert.False(pd.FrameControlFlags.ToDs);
            Assert.False(pd.PlcpInfo.FcsPresent);
            Assert.Equal(1, pd.PlcpInfo.ChannelNumber);
            Assert.Empty(pd.PacketNavigation.PreviousPacketStates);
            Assert.Equal(0UL, pd.BssidDescriptor.Bssid);
            Assert.Empty(pd.BssidDescriptor.ParsedInfo.SupportedRatesKhz);
        }

        [Fact]
        public void RecordsCompareAndHashByValue()
        {
            Assert.Equal(new MacAddresses(1, 2, 3, 4), new MacAddresses(1, 2, 3, 4));
            // The first fields tie at 1, so the second decides: 2 sorts before 3, whatever the
            // later fields hold.
            Assert.True(new MacAddresses(1, 2, 3, 4).CompareTo(new MacAddresses(1, 3, 0, 0)) < 0);
            var flags = new FrameControlFlags(true, false, false, true, false, false, true, false);
            Assert.Equal(flags, new FrameControlFlags(true, false, false, true, false, false, true, false));
            // Records that differ only in their last flag are unequal.
            Assert.NotEqual(flags, new FrameControlFlags(true, false, false, true, false, false, true, true));
            Assert.True(flags.Retry && flags.ProtectedFrame && !flags.Order);
            Assert.Equal(new BlockAckControl(true, false, true, 5), new BlockAckControl(true, false, true, 5));
            // false sorts before true in the first field, which decides even though the later
            // fields of the left record are larger.
            Assert.True(new BlockAckControl(false, false, true, 5).CompareTo(new BlockAckControl(true, false, false, 0)) < 0);
            var plcp = Plcp(true, 54000000, -60, 6);
            Assert.Equal(plcp, Plcp(true, 54000000, -60, 6));
            Assert.Equal(plcp.GetHashCode(), Plcp(true, 54000000, -60, 6).GetHashCode());
            Assert.NotEqual(plcp, Plcp(true, 54000000, -61, 6));
            // The two records are identical up to the channel, so 1 before 6 decides the order.
            Assert.True(Plcp(true, 1, -60, 1).CompareTo(Plcp(true, 1, -60, 6)) < 0);
            Assert.Equal(PacketData.Model.Ppi.Defaults.defaultHeader, new PacketData.Model.Ppi.Header(0, false, 0, 0u, true, true, 0, 1, -50, -50, false, false, false, false, false, false, false, false));
        }

        [Fact]
        public void PacketNavigationOrdersByLengthsThenPreviousStates()
        {
            var early = new PreviousPacketState(1, FrameSuperType.Control_Rts, 100, 0);
            var late = new PreviousPacketState(1, FrameSuperType.Control_Rts, 200, 0);
            var a = new PacketNavigation(10, 20, 10, 10, 28, FSharpList<PreviousPacketState>.Cons(early, FSharpList<PreviousPacketState>.Empty));
            var b = new PacketNavigation(10, 20, 10, 10, 28, FSharpList<PreviousPacketState>.Cons(late, FSharpList<PreviousPacketState>.Empty));
            var sameAsA = new PacketNavigation(10, 20, 10, 10, 28, FSharpList<PreviousPacketState>.Cons(new PreviousPacketState(1, FrameSuperType.Control_Rts, 100, 0), FSharpList<PreviousPacketState>.Empty));
            // The five numbers tie, so the list decides, and its single element orders by 100
            // before 200.
            Assert.True(a.CompareTo(b) < 0);
            Assert.Equal(a, sameAsA);
            Assert.Equal(a.GetHashCode(), sameAsA.GetHashCode());
            // 9 before 10 in the first field puts this record first despite its 99s and its empty
            // list.
            Assert.True(new PacketNavigation(9, 99, 99, 99, 99, FSharpList<PreviousPacketState>.Empty).CompareTo(a) < 0);
        }

        private static PlcpInfo Plcp(bool fcsPresent, int rate, int rssi, int channel) =>
            new PlcpInfo(false, false, false, false, fcsPresent, rate, rssi, -95, false, false, false, false, true, false, false, true, 0, 0, false, false, 2437, channel, 20, false, 0, 0, 0, 0);
    }
}
