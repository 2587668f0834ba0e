/*
 * Checks start-up wiring: modules starting in dependency order, a missing dependency being
 * reported, event delivery through the aggregator, and settings kept across instances. The three
 * test modules exist only to be found in a TypeCatalog. The two that record their initialization
 * append to one static list so their order can be asserted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.ReportBuilder;
using Xunit;

namespace RalnoVan.Tests
{
    /// <summary>
    /// Depends by name on TableModule, which in turn depends on ReportBuilderModuleDefinition,
    /// forming a chain of three.
    /// </summary>
    [RalnoVanModule(typeof(ChartModule))]
    [ModuleDependency("TableModule")]
    public class ChartModule : IModule
    {
        /// <summary>
        /// The list is static and shared by both recording modules, so it outlives each test; the
        /// ordering test clears it first.
        /// </summary>
        internal static readonly List<string> Initialized = new List<string>();
        public void Initialize() => Initialized.Add(nameof(ChartModule));
    }

    [RalnoVanModule(typeof(TableModule))]
    [ModuleDependency("ReportBuilderModuleDefinition")]
    public class TableModule : IModule
    {
        public void Initialize() => ChartModule.Initialized.Add(nameof(TableModule));
    }

    /// <summary>
    /// Names a dependency that no catalog entry provides, so that ModuleDependencyException is
    /// raised.
    /// </summary>
    [RalnoVanModule(typeof(OrphanModule))]
    [ModuleDependency("NoSuchModuleDefinition")]
    public class OrphanModule : IModule
    {
        public void Initialize() { }
    }

    public class StartTests
    {
        [Fact]
        public void ModulesInitializeAfterTheirDependencies()
        {
            ChartModule.Initialized.Clear();
            var bootstrapper = new ModuleBootstrapper(new TypeCatalog(typeof(ChartModule), typeof(TableModule), typeof(ReportBuilderModuleDefinition), typeof(ReportBuilderService)));
            // InitializeModules returns names in start order, dependencies first.
            // ReportBuilderModuleDefinition appears in that result but not in Initialized, because
            // only the two test modules record themselves.
            Assert.Equal(new[] { "ReportBuilderModuleDefinition", "TableModule", "ChartModule" }, bootstrapper.InitializeModules());
            Assert.Equal(new[] { "TableModule", "ChartModule" }, ChartModule.Initialized);
        }

        [Fact]
        public void AMissingDependencyIsReported()
        {
            var bootstrapper = new ModuleBootstrapper(new TypeCatalog(typeof(OrphanModule), typeof(ReportBuilderModuleDefinition), typeof(ReportBuilderService)));
            var error = Assert.Throws<ModuleDependencyException>(() => bootstrapper.InitializeModules());
            // The exception message names the missing dependency.
            Assert.Contains("NoSuchModuleDefinition", error.Message);
        }

        [Fact]
        public void EventAggregatorDeliversUntilUnsubscribed()
        {
            IEventAggregator aggregator = new EventAggregator();
            var received = new List<string>();
            SubscriptionToken token = aggregator.GetEvent<OpenFileEvent>().Subscribe(received.Add);
            aggregator.GetEvent<OpenFileEvent>().Publish("a.pcap");
            // Unsubscribing with the token returned by Subscribe means the second publish reaches
            // no handler.
            aggregator.GetEvent<OpenFileEvent>().Unsubscribe(token);
            aggregator.GetEvent<OpenFileEvent>().Publish("b.pcap");
            Assert.Equal(new[] { "a.pcap" }, received);
        }

        [Fact]
        public void SettingsKeepAValueAcrossInstances()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "settings.txt");
            // A key containing dots and an equals sign must still round-trip through the file.
            new AppSettingsAccessor(path).SetValue("Packets.Column.Rssi=Visible", true);
            var reopened = new AppSettingsAccessor(path);
            Assert.True(reopened.GetValue("Packets.Column.Rssi=Visible", false));
            // A key that was never written returns the supplied default.
            Assert.Equal(7, reopened.GetValue("Missing", 7));
        }
    }
}
