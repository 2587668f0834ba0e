/*
 * Exported MEF part holding parse state: a file path, a command, a Wrapper, an Idle, Parsing or
 * Finished state, a cancelled flag and two cancellation sources. Imported fields are set by
 * composition after construction, while the event aggregator, container and access point container
 * are readonly and can be set only in a constructor or initializer.
 */
using Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Services;
using ParserLibInterface;
using ParserLibWrapper;
using PacketModel.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows.Input;

namespace PacketModel
{
    [Export]
    public partial class PacketParser : IDisposable, IPartImportsSatisfiedNotification
    {
        private readonly ICommand _command;

        private bool _isCancelled;

        private string _filePath;

        private readonly IEventAggregator _eventAggregator;

        [Import]
        private ProgressNotificationViewModel _progressNotificationViewModel;

        /// <summary>
        /// Public, unlike the other imports, so code outside the class can reach it.
        /// </summary>
        [Import]
        public LoadingProgressNotifier _progressNotifier;

        private readonly IPacketCollectionContainer _packetCollectionContainer;

        private CancellationTokenSource _parseCancellationTokenSource;

        private Wrapper _wrapper;

        [Import]
        private VendorGenerator _vendorGenerator;

        [Import]
        private IAppSettingsAccessor _appSettingsAccessor;

        private SubscriptionToken _subscriptionToken;

        private readonly WiFiAccessPointContainer _accessPointContainer;

        private CancellationTokenSource _cancellationTokenSource;

        private PacketParser.ParseState _parseState;

        private enum ParseState
        {
            Idle,
            Parsing,
            Finished
        }
    }
}
