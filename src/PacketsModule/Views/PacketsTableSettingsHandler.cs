/*
 * Holds the state of the packets table settings handler: an application settings accessor fixed at
 * construction, a string-keyed map of column data and a data grid settings handler that can be
 * replaced. A second class gathers the packets dashboard's region names as string constants.
 */
using ParserLibInterface;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;

namespace PacketsModule.Views
{
	public partial class PacketsTableSettingsHandler
	{
        private readonly IAppSettingsAccessor appSettingsAccessor;
        private Dictionary<string, PacketsTableColumnData> columnData;
        private DataGridSettingsHandler dataGridSettingsHandler;
    }

    /// <summary>
    /// Each constant's value equals its own name, so code refers to a region through a compile-time
    /// name rather than a raw string.
    /// </summary>
    public class PacketsDashboardRegionNames
    {
        public const string PacketsFiltersViewRegion = "PacketsFiltersViewRegion";

        public const string PacketsMiniTreepieRegion = "PacketsMiniTreepieRegion";

        public const string PacketsProgressViewRegion = "PacketsProgressViewRegion";
        public const string PacketsRingInfoRegion = "PacketsRingInfoRegion";

        public const string PacketsSlidieComboRegion = "PacketsSlidieComboRegion";
        public const string PacketsSplitterRegion = "PacketsSplitterRegion";
        public const string PacketsTableRegion = "PacketsTableRegion";
        public const string PacketsTreepieSelectorRegion = "PacketsTreepieSelectorRegion";
    }

}
