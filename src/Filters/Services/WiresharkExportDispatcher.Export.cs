/*
 * Opens the current capture file in Wireshark with a display filter that mirrors the active
 * filters. It remembers the file announced by PacketsReadyEvent. On each export request it reads
 * the Wireshark path from the registry, joins the builder's four filters and starts the program,
 * and any failure becomes a user message instead.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Filters.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace Filters.Services
{
    internal partial class WiresharkExportDispatcher
    {
        private string captureFile;

        [ImportingConstructor]
        public WiresharkExportDispatcher(IEventAggregator eventAggregator, IWiresharkFiltersBuilder wiresharkFiltersBuilder, IRegistryIO registryIO,
                                         [Import(AllowDefault = true)] IUnilyticsLogger logger)
        {
            this.eventAggregator = eventAggregator;
            this.wiresharkFiltersBuilder = wiresharkFiltersBuilder;
            this.registryIO = registryIO;
            this.logger = logger;
            // The last file announced wins, and until one arrives every export is refused.
            eventAggregator.GetEvent<PacketsReadyEvent>().Subscribe(file => captureFile = file);
            // Dispose releases only this Process object; it doesn't end the running Wireshark.
            eventAggregator.GetEvent<WiresharkExportRequestedEvent>().Subscribe(_ => Export()?.Dispose());
        }

        /// <summary>
        /// Parts that come back null or empty are left out, so when no filter is active the result
        /// is an empty string.
        /// </summary>
        public string BuildFilter() =>
            string.Join(" && ", new[]
            {
                wiresharkFiltersBuilder.BuildPrimaryFilter(), wiresharkFiltersBuilder.BuildSubframeFilter(),
                wiresharkFiltersBuilder.BuildInvalidFilter(), wiresharkFiltersBuilder.BuildTimeFilter(),
            }.Where(f => !string.IsNullOrEmpty(f)));

        /// <summary>Starts Wireshark (from its App Paths registry entry) on the capture file with the display filter; null when it can't.</summary>
        public Process Export()
        {
            string wireshark = registryIO.ReadValue(WiresharkRegistryKey, string.Empty);
            // A registry path that points to no file is treated the same as no entry.
            if (string.IsNullOrEmpty(wireshark) || !File.Exists(wireshark))
                return Fail("Wireshark was not found: install it to export packets to it.");
            if (captureFile == null)
                return Fail("Open a capture file before exporting to Wireshark.");
            string filter = BuildFilter();
            // -o turns on Wireshark's FCS check and -r opens the file; -Y is added only when there
            // is a filter.
            string arguments = $"-o wlan.check_fcs:TRUE -r \"{captureFile}\"" + (filter.Length > 0 ? $" -Y \"{filter}\"" : string.Empty);
            var process = Process.Start(new ProcessStartInfo(wireshark, arguments) { UseShellExecute = false });
            logger?.Log("Export To Wireshark");
            return process;
        }

        /// <summary>Tells the user why the export can't start.</summary>
        private Process Fail(string message)
        {
            eventAggregator.GetEvent<UserMessageEvent>().Publish(message);
            logger?.Log("Export To Wireshark Failed");
            return null;
        }
    }
}
