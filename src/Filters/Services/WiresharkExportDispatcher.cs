/*
 * Exported through MEF as its own concrete type, this class keeps the event aggregator, the
 * Wireshark filter builder, registry access and a logger as read-only dependencies.
 */
using Filters.Interfaces;
using Filters.ViewModels;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using System.ComponentModel.Composition;

namespace Filters.Services
{
    [Export]
    internal partial class WiresharkExportDispatcher
    {
        /// <summary>
        /// The Windows App Paths registry key, where an installed wireshark.exe records its
        /// executable path.
        /// </summary>
        private const string WiresharkRegistryKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\wireshark.exe";
        private readonly IEventAggregator eventAggregator;
        private readonly IWiresharkFiltersBuilder wiresharkFiltersBuilder;
        private readonly IRegistryIO registryIO;
        private readonly IUnilyticsLogger logger;
    }
}
