/*
 * Exported MEF part that keeps a tree of nodes over packets, tracking a root, a current and a
 * selected node. Its imported services are filled in by composition after construction, so they
 * are null inside the constructor and usable once OnImportsSatisfied runs. Four tokens hold event
 * subscriptions, and a cancellation source lets a build be stopped.
 */
using Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Services;
using PacketModel.Services;
using ParserLibInterface;
using System;
using System.ComponentModel.Composition;
using System.Threading;

namespace PacketModel
{
    [Export]
    public partial class NodeTree : IDisposable, IPartImportsSatisfiedNotification
    {
        private SubscriptionToken _subscriptionToken1;

        private PacketFriendlyNameLookup _friendlyNameLookup;

        private readonly IEventAggregator _eventAggregator;

        [Import]
        private ApAliasService _apAliasService;

        [Import]
        private WiFiAccessPointContainer _accessPointContainer;

        [Import]
        private ProcessingProgressNotifier _processingProgressNotifier;

        [Import]
        private ProgressNotificationViewModel _progressNotificationViewModel;

        private SubscriptionToken _subscriptionToken2;

        private SubscriptionToken _subscriptionToken3;

        private SubscriptionToken _subscriptionToken4;

        private Node _rootNode;

        private Node _currentNode;

        private Node _selectedNode;

        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Static, so the count is shared by every NodeTree instance.
        /// </summary>
        private static int _buildCount;

        private readonly string _identifier;

        private readonly object _syncRoot;
    }
}
