/*
 * Opens capture files, from the command or from the open-file event, and parses each on a worker
 * thread. A finished parse stamps vendors on the packets and fills the access-point and packet
 * containers, which start the tree build. It then records the file as the last capture and
 * publishes that packets are ready. Starting a new parse cancels the running one, its wrapper and
 * any pending tree build. A token check after parsing lets a superseded parse leave the shared
 * state alone.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Commands;
using PacketModel.Interfaces;
using ParserLibInterface;
using ParserLibWrapper;
using RalnoVan.Infrastructure.Events;

namespace PacketModel
{
    public partial class PacketParser
    {
        public const string LastCaptureFileSetting = Infrastructure.Views.RecentFilesView.LastCaptureFileSetting;

        [ImportingConstructor]
        public PacketParser(IEventAggregator eventAggregator, IPacketCollectionContainer packetCollectionContainer, WiFiAccessPointContainer accessPointContainer)
        {
            _eventAggregator = eventAggregator;
            _packetCollectionContainer = packetCollectionContainer;
            _accessPointContainer = accessPointContainer;
            // The command's task is dropped, so failures are reported only through the
            // user-message event.
            _command = new DelegateCommand<string>(path => OpenFileAsync(path));
            _parseState = ParseState.Idle;
        }

        /// <summary>Opens the capture file given as the parameter.</summary>
        public System.Windows.Input.ICommand ItsOpenFileCommand => _command;

        public bool ItsParsingFlag => _parseState == ParseState.Parsing;

        public void OnImportsSatisfied()
        {
            _subscriptionToken = _eventAggregator.GetEvent<OpenFileEvent>().Subscribe(path => OpenFileAsync(path));
        }

        /// <summary>
        /// Parses the file on a worker through the parser wrapper, names the vendors, fills the packet and
        /// access-point containers and publishes that the packets are ready. A parse under way is cancelled first.
        /// </summary>
        public Task OpenFileAsync(string filePath)
        {
            // Cancel does something only while a parse is running; the old run's token stays
            // cancelled, and the new run gets its own.
            Cancel();
            _filePath = filePath;
            _isCancelled = false;
            _parseCancellationTokenSource = new CancellationTokenSource();
            CancellationToken token = _parseCancellationTokenSource.Token;
            _parseState = ParseState.Parsing;
            return Task.Run(() =>
            {
                try
                {
                    Parse(token);
                }
                catch (Exception e) when (!token.IsCancellationRequested)
                {
                    // A refused file: the parse ends and the last good capture's packets stay as they were.
                    _parseState = ParseState.Idle;
                    if (_progressNotifier != null)
                        _progressNotifier.ItsActiveFlag = false;
                    _eventAggregator.GetEvent<UserMessageEvent>().Publish($"{filePath} can't be opened: {e.Message}");
                }
            }, token);
        }

        private void Parse(CancellationToken token)
        {
            // A new wrapper is made for each parse and stored, so Cancel can stop the one
            // currently running.
            _wrapper = new Wrapper(_filePath);
            _progressNotifier?.Report(0f);
            _wrapper.parseFile(_progressNotifier == null ? null : new FsharpProgressNotifier(_progressNotifier));
            // The token belongs to this run, while the flag is shared and reset by each new open,
            // so the token is what tells a superseded run apart.
            if (token.IsCancellationRequested || _isCancelled)
            {
                // A newer parse that cancelled this one owns the state now.
                if (token == _parseCancellationTokenSource.Token)
                    _parseState = ParseState.Idle;
                return;
            }
            // Vendors are stamped before the containers are filled, so the containers and the tree
            // see packets that already carry them.
            foreach (IPacketDescriptor packet in Model.PacketDescriptorList)
            {
                packet.ItsBssidVendor = _vendorGenerator?.GetVendor(packet.ItsBssidMacAddress);
                packet.ItsClientVendor = _vendorGenerator?.GetVendor(packet.ItsClientMacAddress);
            }
            _accessPointContainer.Initialize(Model.WifiAccessPointList);
            // This reads the wrapper's model lists directly, so it must come after parseFile has
            // filled them.
            _packetCollectionContainer.InitializeUnmanaged();
            _progressNotifier?.Report(1f);
            _parseState = ParseState.Finished;
            // The path is saved only after a successful parse, so a refused or cancelled file
            // never becomes the last capture.
            _appSettingsAccessor?.SetValue(LastCaptureFileSetting, _filePath);
            _eventAggregator.GetEvent<PacketsReadyEvent>().Publish(_filePath);
        }

        public void Cancel()
        {
            if (_parseState != ParseState.Parsing)
                return;
            // The flag, the token and the wrapper are all set, because parseFile itself blocks and
            // is stopped only by the wrapper's cancel.
            _isCancelled = true;
            _parseCancellationTokenSource?.Cancel();
            _wrapper?.cancel();
            _packetCollectionContainer.CancelPendingTask();
        }

        public void Dispose()
        {
            Cancel();
            if (_subscriptionToken != null)
                _eventAggregator.GetEvent<OpenFileEvent>().Unsubscribe(_subscriptionToken);
        }
    }
}
