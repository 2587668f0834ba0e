/*
 * Holds the state a packet table binds to and reports on. Each column visibility flag (BSSID,
 * client, both vendor columns, SSID) has a setter that stores the value and raises a change
 * notification under that property's own name. The edit-alias command is created on first read and
 * passes its string parameter to EditAliasHandlerMethod. PacketDataTableView takes the grid's
 * items from ItsPacketDescriptorCollectionViewSource.View and uses this object as its DataContext.
 * The report name is a fixed string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using PacketModel;
using PacketModel.Interfaces;

namespace PacketsModule.ViewModels
{
    [Export]
    public sealed partial class PacketDataTableViewModel : NotificationObject, IDisposable, IReportDelegate
    {
        #region DataMembers

        private bool _disposed;

        private bool _bssidVisibilityFlag;
        private bool _clientVisibilityFlag;

        private bool _bssidVendorVisibilityFlag;
        private bool _clientVendorVisibilityFlag;
        private bool _ssidVisibilityFlag;

        private readonly IPacketCollectionContainer _packetCollectionContainer;
        private ObservableCollection<ParserLibInterface.IPacketDescriptor> _packetDescriptorCollection;
        
        private bool _resetCallGalameter;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private SubscriptionToken _lowSpaceSubscription;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnilyticsLogger _leanalyticsLogger;

        /// <summary>
        /// MEF assigns this field directly, so the ItsApAliasService setter does not run and no
        /// change notification is raised for the imported value.
        /// </summary>
        [Import]
        ApAliasService _apAliasService;

        private ICommand _editAliasCommandHandler;
        private CollectionViewSource _packetDescriptorCollectionViewSource;

        #endregion // DataMembers

        #region Properties

        /// <summary>
        /// The command is cached after the first read. If the private setter assigns null, the next
        /// read builds a new DelegateCommand.
        /// </summary>
        public ICommand ItsEditAliasCommandHandler
        {
            get
            {
                // The string is the command parameter given by the binding, and it is passed
                // unchanged to EditAliasHandlerMethod.
                return _editAliasCommandHandler ??
                       (_editAliasCommandHandler = new DelegateCommand<string>(EditAliasHandlerMethod));
            }
            private set { _editAliasCommandHandler = value; }
        }

        /// <summary>
        /// Every assignment raises the notification, even when the value is unchanged, so bound
        /// elements read it again each time. The other flag properties work the same way.
        /// </summary>
        public bool ItsBssidVendorVisibilityFlag
        {
            get { return _bssidVendorVisibilityFlag; }
            set
            {
                _bssidVendorVisibilityFlag = value;
                RaisePropertyChanged("ItsBssidVendorVisibilityFlag");
            }
        }

        public bool ItsBssidVisibilityFlag
        {
            get { return _bssidVisibilityFlag; }
            set
            {
                _bssidVisibilityFlag = value;
                RaisePropertyChanged("ItsBssidVisibilityFlag");
            }
        }

        public bool ItsClientVendorVisibilityFlag
        {
            get { return _clientVendorVisibilityFlag; }
            set
            {
                _clientVendorVisibilityFlag = value;
                RaisePropertyChanged("ItsClientVendorVisibilityFlag");
            }
        }

        public bool ItsClientVisibilityFlag
        {
            get { return _clientVisibilityFlag; }
            set
            {
                _clientVisibilityFlag = value;
                RaisePropertyChanged("ItsClientVisibilityFlag");
            }
        }
        
        /// <summary>
        /// PacketDataTableView's import setter reads .View from this property, so it must be
        /// assigned before that view receives this view model. Only this class can assign it.
        /// </summary>
        public CollectionViewSource ItsPacketDescriptorCollectionViewSource
        {
            get { return _packetDescriptorCollectionViewSource; }
            private set
            {
                _packetDescriptorCollectionViewSource = value;
                RaisePropertyChanged("ItsPacketDescriptorCollectionViewSource");
            }
        }

        public ApAliasService ItsApAliasService
        {
            get { return _apAliasService; }
            set
            {
                _apAliasService = value;
                RaisePropertyChanged("ItsApAliasService");
            }
        }

        /// <summary>
        /// This fixed title is the name this object gives as an IReportDelegate.
        /// </summary>
        public string ItsReportName
        {
            get { return "Packet List"; }
        }

        /// <summary>
        /// The SSID column flag raises its change notification on every set, like the other flags.
        /// </summary>
        public bool ItsSsidVisibilityFlag
        {
            get { return _ssidVisibilityFlag; }
            set
            {
                _ssidVisibilityFlag = value;
                RaisePropertyChanged("ItsSsidVisibilityFlag");
            }
        }

        #endregion //Properties
    }
}
