/*
 * Sealed, MEF-exported, disposable view model for the slidie chart. It holds two
 * packet-time-bucket presenters, an axes generator and a list of presenters, plus a bucket
 * generator and packet collection container fixed at construction. Tokens are kept for its
 * subscriptions to packet collection changes, preview-mode selection and selected-access-point
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using PacketModel;
using PacketModel.Interfaces;
using PacketModel.Services;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public sealed partial class SlidieViewModel : NotificationObject, IDisposable
    {
        private bool itsAirTimeInvalidTextVisibilityFlag;
        private PacketTimeBucketPresenter itsArcPercentagesModel;
        private AxesGenerator itsAxesGenerator;
        private bool enableDebugOutput;
        private readonly IEventAggregator itsEventAggregator;
        private readonly IAppSettingsAccessor itsAppSettingsAccessor;
        PacketTimeBucketPresenter itsPacketPercentagesModel;
        SubscriptionToken itsPacketsCollectionChangedEventPublishedToken;
        SubscriptionToken itsPreviewModeSelectionEventPublishedSubscriptionToken;
        private readonly PacketBucketsGenerator packetTimeBucketGenerator;
        private readonly IPacketCollectionContainer packetCollectionContainer;
        /// <summary>
        /// Holds presenters as the AbstractPresenter base, so each one exposes GetBitmap and
        /// ClearBitmap.
        /// </summary>
        private IList<AbstractPresenter> itsPresenters;
        SubscriptionToken itsSelectedApChangedEventPublishedToken;
        private bool itsShowGraphsFlag;
        private Size itsSize;

        #region Properties

        public bool ItsAirTimeInvalidTextVisibilityFlag { get; set; }

        public IList<AbstractPresenter> ItsPresenters { get; set; }

        private ICommand itsResetCommand;

        /// <summary>
        /// Backed by itsResetCommand; the private setter means only this class assigns the command.
        /// </summary>
        public ICommand ItsResetSlidieRangeCommand
        {
            get
            {
                return itsResetCommand;
            }
            private set
            {
                itsResetCommand = value;
            }
        }

        public bool ItsResetTrigger { get; set; }

        /// <summary>
        /// Plain auto-property: changing the size raises no notification by itself.
        /// </summary>
        public Size ItsSize { get; set; }

        #endregion
    }
}
