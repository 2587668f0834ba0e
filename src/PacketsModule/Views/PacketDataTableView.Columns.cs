/*
 * Sets up the packet grid. It pairs each grid column with the context-menu item of the same header
 * and passes the grid's selection to the view model. When a PacketDataTableViewModel becomes the
 * DataContext, it gives the value converter its alias service and rebinds the grid on each row
 * refresh. It also builds the PacketsTableSettingsHandler, which applies the saved column
 * visibility. Dispose passes disposal on to the DataContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using ParserLibInterface;
using PacketsModule.ViewModels;
using RalnoVan.Infrastructure.Interfaces;

namespace PacketsModule.Views
{
    public partial class PacketDataTableView
    {
        [ImportingConstructor]
        public PacketDataTableView(IAppSettingsAccessor appSettingsAccessor)
        {
            InitializeComponent();
            _appSettingsAccessor = appSettingsAccessor;
            _columnsDataDictionary = new Dictionary<string, PacketsTableColumnData>();
            // Menu items are keyed by their header, so two items with the same header throw here.
            var menuItems = PacketGrid.ContextMenu.Items.OfType<MenuItem>().ToDictionary(m => (string)m.Header);
            foreach (DataGridColumn column in PacketGrid.Columns)
            {
                string header = (string)column.Header;
                // Each column needs a menu item with exactly its header, or the lookup throws
                // KeyNotFoundException.
                _columnsDataDictionary[header] = new PacketsTableColumnData { ItsColumn = column, ItsHeaderString = header, ItsMenuItem = menuItems[header] };
            }
            PacketGrid.SelectionChanged += (sender, args) =>
            {
                if (DataContext is PacketDataTableViewModel viewModel)
                    viewModel.ItsSelectedPacket = PacketGrid.SelectedItem as IPacketDescriptor;
            };
            DataContextChanged += (sender, args) =>
            {
                if (args.NewValue is PacketDataTableViewModel viewModel)
                {
                    ((ValueFromPacketDescriptorConverter)Resources["ValueConverter"]).ItsApAliasService = viewModel.ItsApAliasService;
                    viewModel.PropertyChanged += (s, e) =>
                    {
                        // The view model's Refresh replaces the row collection and raises this
                        // name, and the grid then takes the new view.
                        if (e.PropertyName == "ItsPacketDescriptorCollectionViewSource")
                            PacketGrid.ItemsSource = viewModel.ItsPacketDescriptorCollectionViewSource.View;
                    };
                    // Built here because it needs the view model. Creating it applies the saved
                    // column visibility at once.
                    _packetsTableSettingsHandler = new PacketsTableSettingsHandler(_appSettingsAccessor, _columnsDataDictionary, viewModel);
                }
            };
        }

        /// <summary>
        /// Disposing the view also disposes its DataContext when that is disposable; a second call
        /// does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            (DataContext as IDisposable)?.Dispose();
        }
    }
}
