using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using PacketsModule.ViewModels;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.ReportBuilder.Models;


namespace PacketsModule.Views
{
    /// <summary>
    /// Interaction logic for PacketDataTableView.xaml
    /// </summary>
    [Export]  //Export this class so it can be used by other modules
    public partial class PacketDataTableView : UserControl, IDisposable, IReportControlsHost
    {
        /// <summary>
        /// handles setting the settings for packets table
        /// </summary>
        private PacketsTableSettingsHandler _packetsTableSettingsHandler;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private bool _disposed;

        Dictionary<string, PacketsTableColumnData> _columnsDataDictionary;

        /// <summary>
        /// Write-only MEF import. Composition calls this setter once with the view model.
        /// </summary>
        [Import]
        private PacketDataTableViewModel ViewModel
        {
            set 
            {
                // The grid binds to the collection view rather than the raw collection, so sorting
                // and filtering applied to that view show up in the grid.
                PacketGrid.ItemsSource = value.ItsPacketDescriptorCollectionViewSource.View;
                // XAML bindings other than the grid's rows resolve against the view model.
                this.DataContext = value;
            }
        }
    }
}
