/*
 * Supplies the Packets dashboard tab's title, tag and state flags. The processing and
 * can-become-active flags raise OnPropertyChanged on every set. The splitter location is stored
 * without notification. The tab tag falls back to a constant until a value is assigned. The
 * Leanalytics logger is filled in by MEF.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.WiFi;
using Infrastructure.ViewModels;

namespace PacketsModule.ViewModels
{
    [Export]
    partial class PacketsDashboardViewModel : NotificationObject, IDisposable, IDashboardView
    {
        #region Constant Data Members
        /// <summary>
        /// This is the default tag. ItsTabTag returns it while _tabTag is null.
        /// </summary>
        private const string PaceketsTabTag = "_packets";

        #endregion //Constant Data Members

        #region Data Members

        private bool _processingActiveFlag;
        private readonly IEventAggregator _eventAggregator;
        private bool _canBecomeActiveFlag;
        private readonly ProcessingProgressNotifier _processingProgressNotifier;
        private string _tabTag;

        /// <summary>
        /// MEF sets this field import after the object is constructed, so it is still null while
        /// the constructor runs.
        /// </summary>
        [Import]
        private ILeanalyticsLogger _leanalyticsLogger;
        private Tuple<int, int> _splitterLocation;

        #endregion //Data Members
        #region Properties

        /// <summary>
        /// The setter raises no change notification, so bindings are not told when this pair is
        /// replaced.
        /// </summary>
        public Tuple<int, int> ItsSplitterLocation
        {
            get { return _splitterLocation; }
            set
            {
                _splitterLocation = value;
            }
        }
        
        public bool ItsCanBecomeActiveFlag
        {
            get { return _canBecomeActiveFlag; }
            set
            {
                _canBecomeActiveFlag = value;
                OnPropertyChanged("ItsCanBecomeActiveFlag");
            }
        }

        public bool ItsProcessingActiveFlag
        {
            get { return _processingActiveFlag; }
            set
            {
                _processingActiveFlag = value;
                OnPropertyChanged("ItsProcessingActiveFlag");
            }
        }

        public string ItsTabTag
        {
            // An assigned value wins, but null reverts to the default. For example, setting "x"
            // returns "x", and then setting null returns "_packets".
            get => _tabTag ?? PaceketsTabTag;
            set => _tabTag = value;
        }

        public string ItsTitle { get { return "Packets"; } }

        #endregion

    }
}
