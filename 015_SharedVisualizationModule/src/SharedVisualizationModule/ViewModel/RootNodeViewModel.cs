using Infrastructure;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.UnilyticsLogger;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Helpers;
using RalnoVan.WiFi.Interfaces;
using PacketModel;
using PacketModel.Events;
using Infrastructure.Services.ChannelInformation;
using PacketModel.Services;

namespace SharedVisualizationModule.ViewModel
{
    public class RootNodeViewModel
    {
        DateRange itsDateRange;
        bool itsAirTimeIsInvalidFlag;

        #region Properties

        public DateRange ItsDateRange { get; private set; }

        public bool ItsAirTimeIsInvalid { get; private set; }

        #endregion
    }
}
