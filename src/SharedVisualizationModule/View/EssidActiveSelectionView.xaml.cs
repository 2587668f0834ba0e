using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.UnilyticsLogger;
using RalnoVan.UnilyticsLogger.Cookie;
using RalnoVan.UnilyticsLogger.SegmentPacket.Constants;
using RalnoVan.WiFi;
using PacketModel;
using PacketModel.Interfaces;
using SharedVisualizationModule.ViewModel;

using Filters.Services;
using Infrastructure.Enums;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for EssidActiveSelectionView.xaml
    /// </summary>
    public partial class EssidActiveSelectionView
    {
        #region Constructors

        #endregion

        #region Event-handling Methods

        #endregion

        #region Methods

        #endregion
    }
}
