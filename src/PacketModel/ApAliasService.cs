using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using System.Collections.Generic;
using RalnoVan.Shared.CoreWiFi;
using Infrastructure;

namespace PacketModel
{
    /// <summary>
    /// This class is intended for saving a list of Custom AP Aliases whenever the State changes,
    /// and updating the WifiAccessPoint's ApAlias whenever that list changes.
    /// </summary>
    [Export]
    public partial class ApAliasService
    {
        private const string defaultAliasFileName = "ApAlias";
        private readonly WiFiAccessPointContainer itsApContainer;
        private readonly string itsFileUserPath;
        private readonly string itsFileCommonPath;
        private string itsFilePath;
        private readonly IEventAggregator itsEventAggregator;

        public Dictionary<ulong, string> ItsCustomApAliases { get; private set; }
        private Dictionary<ulong, string> itsApAliases;
    }
}
