/*
 * MEF-exported view model carrying an access point's BSSID, its current alias, the new alias and
 * commands for finishing the edit.
 */
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.UnilyticsLogger;
using PacketModel;
using System.ComponentModel.Composition;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public partial class AliasWindowViewModel : NotificationObject
    {
        /// <summary>
        /// Readonly, so it is assigned only at construction.
        /// </summary>
        readonly ApAliasService _apAliasService;
        private string _currentAlias;
        private IMacAddress _bssid;
        private string _newAlias;
        private ICommand _finishedAliasEditingCommand;
        private ICommand _editCompletedCommandHandler;
        /// <summary>
        /// Auto-properties: setting one raises no PropertyChanged by itself, so bound views will
        /// not refresh from these setters alone.
        /// </summary>
        public ICommand ItsFinishedAliasEditingCommand { get; set; }

        public string ItsCurrentAlias { get; set; }

        public IMacAddress ItsBssid { get; set; }

        public string ItsNewAlias { get; set; }

        public ICommand ItsEditCompletedCommandHandler { get; set; }
    }
}
