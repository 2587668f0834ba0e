using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using PacketModel;
using RalnoVan.WiFi.Interfaces;

namespace SharedVisualizationModule.ViewModel
{
    public partial class AliasWindowViewModel
    {
        [ImportingConstructor]
        public AliasWindowViewModel(ApAliasService apAliasService)
        {
            _apAliasService = apAliasService;
            ItsFinishedAliasEditingCommand = _finishedAliasEditingCommand = new DelegateCommand(Save);
            // Closes without calling SetAlias, so the stored alias is unchanged.
            ItsEditCompletedCommandHandler = _editCompletedCommandHandler = new DelegateCommand(() => Closed?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>The window should close (saved or cancelled).</summary>
        public event EventHandler Closed;

        /// <summary>Starts editing the alias of this access point.</summary>
        public void Edit(IMacAddress bssid)
        {
            ItsBssid = _bssid = bssid;
            // A missing alias shows as empty, so editing starts from a blank box.
            ItsCurrentAlias = _currentAlias = _apAliasService.GetAlias(bssid.ItsUlongValue) ?? string.Empty;
            ItsNewAlias = _newAlias = ItsCurrentAlias;
            // The properties are plain auto-properties, so the change is raised here by hand.
            RaisePropertyChanged("ItsBssid", "ItsCurrentAlias", "ItsNewAlias");
        }

        /// <summary>Saves the new alias (an empty one removes it) through the alias service.</summary>
        private void Save()
        {
            // Edit must run first, because ItsBssid comes only from there.
            _apAliasService.SetAlias(ItsBssid.ItsUlongValue, ItsNewAlias);
            ItsCurrentAlias = _currentAlias = ItsNewAlias;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
