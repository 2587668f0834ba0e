/*
 * Tracks two states of the Packets dashboard. One is whether it may become active, which is set
 * when PacketsReadyEvent arrives. The other is whether processing is under way, which is copied
 * from ProcessingProgressNotifier. The constructor subscribes to both sources, and Dispose removes
 * both subscriptions.
 */
using System.ComponentModel.Composition;
using Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Events;

namespace PacketsModule.ViewModels
{
    partial class PacketsDashboardViewModel
    {
        /// <summary>
        /// Kept so Dispose can unsubscribe this handler.
        /// </summary>
        private SubscriptionToken _packetsReadyToken;

        [ImportingConstructor]
        public PacketsDashboardViewModel(IEventAggregator eventAggregator, ProcessingProgressNotifier processingProgressNotifier)
        {
            _eventAggregator = eventAggregator;
            _processingProgressNotifier = processingProgressNotifier;
            processingProgressNotifier.PropertyChanged += OnProcessingProgressChanged;
            _packetsReadyToken = eventAggregator.GetEvent<PacketsReadyEvent>().Subscribe(_ =>
            {
                ItsCanBecomeActiveFlag = true;
                // The logger may be null, hence the null-conditional call.
                _leanalyticsLogger?.Log("Packets Ready");
            });
        }

        /// <summary>
        /// Any property change on the notifier re-reads ItsActiveFlag, whichever property changed.
        /// PacketsDashboardView binds this flag to show or hide its processing area.
        /// </summary>
        private void OnProcessingProgressChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args) =>
            ItsProcessingActiveFlag = _processingProgressNotifier.ItsActiveFlag;

        public void Dispose()
        {
            _eventAggregator.GetEvent<PacketsReadyEvent>().Unsubscribe(_packetsReadyToken);
            _processingProgressNotifier.PropertyChanged -= OnProcessingProgressChanged;
        }
    }
}
