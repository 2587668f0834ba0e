/*
 * Covers four parts of the chart side: how treepie arcs divide a parent wedge, how the type
 * selector turns check flags into a published type, how the alias window saves through
 * ApAliasService, and where axis labels fall for a known time and value range. Each test builds
 * its objects directly, with a fresh EventAggregator and a settings or alias path under a new GUID
 * folder, so the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infrastructure.Enums;
using PacketModel;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Services;
using RalnoVan.WiFi.Models;
using SharedVisualizationModule.Events;
using SharedVisualizationModule.ViewModel;
using Xunit;

namespace RalnoVan.Tests
{
    public class VisualizationTests
    {
        [Fact]
        public void ArcsShareTheirParentsWedgeByPercent()
        {
            // Split gets a start angle of 90, a wedge of 180 and weights 1, 3 and 0. The total of
            // 4 gives 25 and 75 percent, which are wedges of 45 and 135 degrees. Each start is the
            // previous start plus its wedge, so the starts are 90, 135 and then 270.
            var arcs = TreepieAngles.Split(90.0, 180.0, new List<double> { 1, 3, 0 });
            Assert.Equal(new[] { 25.0, 75.0, 0.0 }, arcs.Select(a => a.Percent).ToArray());
            Assert.Equal(new[] { 90.0, 135.0, 270.0 }, arcs.Select(a => a.Start).ToArray());
            Assert.Equal(new[] { 45.0, 135.0, 0.0 }, arcs.Select(a => a.Wedge).ToArray());
            // All-zero weights give zero wedges, not NaN.
            Assert.Equal(0.0, TreepieAngles.Split(0.0, 360.0, new List<double> { 0, 0 })[1].Wedge);
        }

        [Fact]
        public void SelectorFlagsSetTheTreepieType()
        {
            var events = new EventAggregator();
            var published = new List<TreepieTypeEnum>();
            events.GetEvent<TreepieTypeSelectedEvent>().Subscribe(published.Add);
            var settings = new AppSettingsAccessor(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var selector = new TreepieSelectorViewModel(events, settings);
            // A new selector starts at BytesPerSecond.
            Assert.Equal(TreepieTypeEnum.BytesPerSecond, selector.ItsSelectedType);
            // Executing the time handler sets the time flag, clears the bytes flag and switches
            // the type to PercentUtilization.
            selector.ItsTimeCheckedHandler.Execute(null);
            Assert.True(selector.ItsTimeCheckedFlag == true && selector.ItsBytesCheckedFlag == false);
            Assert.Equal(TreepieTypeEnum.PercentUtilization, selector.ItsSelectedType);
            selector.ItsPacketsCheckedHandler.Execute(null);
            // Only the two changes are published, not the starting type.
            Assert.Equal(new[] { TreepieTypeEnum.PercentUtilization, TreepieTypeEnum.PacketsPerSecond }, published.ToArray());
            // The selectors stay disabled until a PacketsReadyEvent arrives.
            Assert.False(selector.ItsSelectorsEnabledFlag);
            events.GetEvent<PacketsReadyEvent>().Publish("capture.pcap");
            Assert.True(selector.ItsSelectorsEnabledFlag);
        }

        [Fact]
        public void AliasSavedThroughTheWindowReachesTheService()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var service = new ApAliasService(new WiFiAccessPointContainer(), new EventAggregator(), Path.Combine(folder, "ApAlias"), Path.Combine(folder, "common"));
            var viewModel = new AliasWindowViewModel(service);
            int closed = 0;
            viewModel.Closed += (s, e) => closed++;
            viewModel.Edit(new MacAddress(CaptureBuilder.Ap));
            // An AP with no alias shows an empty current alias.
            Assert.Equal(string.Empty, viewModel.ItsCurrentAlias);
            viewModel.ItsNewAlias = "Front desk";
            // Finishing the edit saves the new alias to the service and raises Closed once.
            viewModel.ItsFinishedAliasEditingCommand.Execute(null);
            Assert.Equal("Front desk", service.GetAlias(CaptureBuilder.Ap));
            Assert.Equal(1, closed);
            viewModel.Edit(new MacAddress(CaptureBuilder.Ap));
            viewModel.ItsNewAlias = "Ignored";
            // The edit-completed command does not store the new alias, so the first alias stays.
            viewModel.ItsEditCompletedCommandHandler.Execute(null);
            Assert.Equal("Front desk", service.GetAlias(CaptureBuilder.Ap));
        }

        [Fact]
        public void AxesLabelAKnownRange()
        {
            var axes = new AxesGenerator();
            var start = new DateTime(2026, 1, 1, 12, 0, 0);
            // Covers fifty seconds across a 548 by 190 area, with values from 0 to 70 packets per
            // second.
            axes.Generate(start, start.AddSeconds(50), 0.0, 70.0, TreepieTypeEnum.PacketsPerSecond, new System.Windows.Size(548, 190));
            var x = axes.ItsXAxisDescriptor.ItsAxisDescriptorList;
            Assert.Equal(new[] { "12:00:00", "12:00:10", "12:00:20", "12:00:30", "12:00:40", "12:00:50" }, x.Select(e => e.ItsLabelString).ToArray());
            // Labels every 10 s sit 97 pixels apart, from 48 to 533, so 485 pixels span 50 s,
            // which is 9.7 pixels per second.
            Assert.Equal(new[] { 48.0, 145.0, 242.0, 339.0, 436.0, 533.0 }, x.Select(e => Math.Round(e.ItsCenterValue, 6)).ToArray());
            Assert.Equal(TimeSpan.FromSeconds(50), axes.ItsXAxisDescriptor.ItsTimeDescriptor.ItsRange);
            var y = axes.ItsYAxisDescriptor;
            Assert.Equal("packets/s", y.ItsUnitString);
            Assert.Equal(new[] { "0", "10", "20", "30", "40", "50", "60", "70" }, y.ItsAxisDescriptorList.Select(e => e.ItsLabelString).ToArray());
            // The y axis runs upward: 0 sits at 175 and 70 at 15, so 160 pixels cover 70 units.
            Assert.Equal(175.0, y.ItsAxisDescriptorList[0].ItsCenterValue);
            Assert.Equal(15.0, y.ItsAxisDescriptorList[7].ItsCenterValue);
            Assert.Equal(70.0, y.ItsScalarDescriptor.ItsRange);
            // XFor agrees with the labels: 25 s times 9.7 is 242.5, and adding the 48-pixel start
            // gives 290.5.
            Assert.Equal(290.5, axes.XFor(start.AddSeconds(25), 548));
        }
    }
}
