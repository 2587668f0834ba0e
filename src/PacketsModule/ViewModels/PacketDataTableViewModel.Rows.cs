/*
 * Backs the packet table. It turns the container's working packets into grid rows, keeps the
 * grid's selection as the container's ItsSelectedPacket, and publishes an alias edit for a BSSID.
 * The constructor subscribes to the working collection's CollectionUpdatedEvent and to
 * ApAliasesChangedEvent, and Dispose removes both subscriptions. Each refresh builds a new row
 * collection and announces ItsPacketDescriptorCollectionViewSource, and PacketDataTableView
 * rebinds the grid on that name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Data;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Models;
using SharedVisualizationModule.Events;

namespace PacketsModule.ViewModels
{
    public sealed partial class PacketDataTableViewModel
    {
        [ImportingConstructor]
        public PacketDataTableViewModel(IPacketCollectionContainer packetCollectionContainer, IAppSettingsAccessor appSettingsAccessor,
                                        IEventAggregator eventAggregator, [Import(AllowDefault = true)] IUnilyticsLogger logger)
        {
            _packetCollectionContainer = packetCollectionContainer;
            _appSettingsAccessor = appSettingsAccessor;
            _eventAggregator = eventAggregator;
            _leanalyticsLogger = logger;
            _packetDescriptorCollection = new ObservableCollection<IPacketDescriptor>();
            // The view source starts on an empty collection, so the grid has a source before the
            // first update.
            ItsPacketDescriptorCollectionViewSource = new CollectionViewSource { Source = _packetDescriptorCollection };
            // From here on, each change to the working packets rebuilds the rows through
            // OnWorkingPacketsUpdated.
            packetCollectionContainer.ItsWorkingPacketCollection.CollectionUpdatedEvent += OnWorkingPacketsUpdated;
            // An alias change only refreshes the current view. The rows stay, and their AP Alias
            // cells are converted again.
            _aliasesChangedToken = eventAggregator.GetEvent<ApAliasesChangedEvent>().Subscribe(_ =>
                RalnoVan.Infrastructure.ViewModels.UiThread.Invoke(() => ItsPacketDescriptorCollectionViewSource.View?.Refresh()));
        }

        /// <summary>The rows are drawn again when an alias is saved, so the AP Alias column shows it.</summary>
        private readonly SubscriptionToken _aliasesChangedToken;

        /// <summary>The row the user selected: the container's selected packet.</summary>
        public IPacketDescriptor ItsSelectedPacket
        {
            get => _packetCollectionContainer.ItsSelectedPacket;
            set
            {
                // The selection lives in the container, so the getter always reads the container's
                // current packet.
                _packetCollectionContainer.ItsSelectedPacket = value;
                RaisePropertyChanged("ItsSelectedPacket");
            }
        }

        /// <summary>
        /// Refresh runs on the UI thread, where the grid's source is changed.
        /// </summary>
        private void OnWorkingPacketsUpdated(object sender, EventArgs e) => RalnoVan.Infrastructure.ViewModels.UiThread.Invoke(Refresh);

        /// <summary>One row per working packet, each with its time since the one before it.</summary>
        private void Refresh()
        {
            IList<IPacketDescriptor> packets = _packetCollectionContainer.ItsWorkingPacketCollection.ItsPackets;
            // Each delta is taken from the packet before it in the working list and written onto
            // the packet itself. For example, time stamps 10.000 s, 10.250 s and 10.300 s give
            // deltas 0, 0.250 s and 0.050 s.
            for (int i = 0; i < packets.Count; i++)
                packets[i].ItsTimeDelta = i == 0 ? TimeSpan.Zero : packets[i].ItsTimeStamp - packets[i - 1].ItsTimeStamp;
            // A new collection is used rather than edits to the old one, so the whole list is
            // handed over in one step.
            _packetDescriptorCollection = new ObservableCollection<IPacketDescriptor>(packets);
            ItsPacketDescriptorCollectionViewSource.Source = _packetDescriptorCollection;
            // PacketDataTableView sets the grid's ItemsSource when it sees this property name.
            // Without this call the grid keeps showing the old view.
            RaisePropertyChanged("ItsPacketDescriptorCollectionViewSource");
        }

        /// <summary>Opens the alias window for the BSSID ("XX:XX:XX:XX:XX:XX").</summary>
        private void EditAliasHandlerMethod(string bssid)
        {
            if (string.IsNullOrEmpty(bssid))
                return;
            // The colons are removed and the hex digits read as one number, so "AA:BB:CC:DD:EE:FF"
            // becomes 0xAABBCCDDEEFF. Text that isn't hex throws FormatException.
            ulong value = ulong.Parse(bssid.Replace(":", string.Empty), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            // The logger is imported with AllowDefault, so it may be null.
            _leanalyticsLogger?.Log("Edit AP Alias");
            _eventAggregator.GetEvent<EditApAliasEvent>().Publish(new MacAddress(value));
        }

        public void Dispose()
        {
            // A second Dispose does nothing.
            if (_disposed)
                return;
            _disposed = true;
            _packetCollectionContainer.ItsWorkingPacketCollection.CollectionUpdatedEvent -= OnWorkingPacketsUpdated;
            _eventAggregator.GetEvent<ApAliasesChangedEvent>().Unsubscribe(_aliasesChangedToken);
        }
    }
}
