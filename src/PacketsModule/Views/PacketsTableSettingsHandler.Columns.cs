/*
 * Keeps the packet table's column visibility in the app settings. On creation, each column takes
 * its saved state, which is shown by default. A click on a column's context-menu item saves the
 * item's checked state and applies it. Apply sets the column's visibility and the menu check, and
 * for five columns it also sets a matching visibility flag on PacketDataTableViewModel.
 */
using System.Collections.Generic;
using System.Windows;
using PacketsModule.ViewModels;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;

namespace PacketsModule.Views
{
    public partial class PacketsTableSettingsHandler
    {
        /// <summary>
        /// The name under which DataGridSettingsHandler stores this grid's column settings.
        /// </summary>
        public const string GridName = "PacketsTable";

        /// <summary>Shows the columns the settings keep as shown; a click on a column's menu item shows or hides it and keeps that.</summary>
        public PacketsTableSettingsHandler(IAppSettingsAccessor appSettingsAccessor, Dictionary<string, PacketsTableColumnData> columnData, PacketDataTableViewModel viewModel)
        {
            this.appSettingsAccessor = appSettingsAccessor;
            this.columnData = columnData;
            dataGridSettingsHandler = new DataGridSettingsHandler(appSettingsAccessor, GridName);
            foreach (PacketsTableColumnData data in columnData.Values)
            {
                // True is the visibility used when nothing is saved for the column.
                Apply(data, dataGridSettingsHandler.GetColumnVisibility(data.ItsHeaderString, true), viewModel);
                data.ItsMenuItem.Click += (sender, args) =>
                {
                    // The state is saved first and then applied, so the setting and the grid
                    // agree.
                    dataGridSettingsHandler.SetColumnVisibility(data.ItsHeaderString, data.ItsMenuItem.IsChecked);
                    Apply(data, data.ItsMenuItem.IsChecked, viewModel);
                };
            }
        }

        private static void Apply(PacketsTableColumnData data, bool visible, PacketDataTableViewModel viewModel)
        {
            data.ItsColumn.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            // Keeps the menu check in step when the visibility comes from settings rather than
            // from a click.
            data.ItsMenuItem.IsChecked = visible;
            // Headers other than these five change only the column itself. The strings must match
            // the column headers exactly.
            switch (data.ItsHeaderString)
            {
                case "BSSID": viewModel.ItsBssidVisibilityFlag = visible; break;
                case "Client": viewModel.ItsClientVisibilityFlag = visible; break;
                case "BSSID Vendor": viewModel.ItsBssidVendorVisibilityFlag = visible; break;
                case "Client Vendor": viewModel.ItsClientVendorVisibilityFlag = visible; break;
                case "SSID": viewModel.ItsSsidVisibilityFlag = visible; break;
            }
        }
    }
}
