/*
 * Holds a date range and a flag marking air time as invalid; both are public to read and set only
 * inside the class.
 */
using Infrastructure;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.UnilyticsLogger;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using PacketModel;
using PacketModel.Services;

namespace SharedVisualizationModule.ViewModel
{
    public partial class RootNodeViewModel
    {
        DateRange itsDateRange;
        bool itsAirTimeIsInvalidFlag;

        #region Properties

        public DateRange ItsDateRange { get; private set; }

        public bool ItsAirTimeIsInvalid { get; private set; }

        #endregion
    }
}
