/*
 * Wires up the shared visualisation module. Initialize registers the slider combo and the
 * active-selection view model with the report builder, attaches the breadcrumb header, and
 * subscribes to alias-edit requests. Each request loads the access point into the alias view model
 * and shows a modal alias window. Dispose removes the subscription with the token that Initialize
 * saved.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using SharedVisualizationModule.Events;
using SharedVisualizationModule.View;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule
{
    public partial class SharedVisualizationModuleDefinition
    {
        private SubscriptionToken editAliasToken;

        [Import]
        private SharedViewsDistributor sharedViewsDistributor;

        /// <summary>Registers the shared report delegates, puts the breadcrumb atop the filter tabs and opens the alias window on request.</summary>
        public void Initialize()
        {
            reportBuilderService.RegisterReportDelegate(slidieComboView);
            reportBuilderService.RegisterReportDelegate(sharedViewsDistributor.ItsActiveSelectionViewModel);
            sharedViewsDistributor.AttachHeader();
            // The token is kept so Dispose can remove exactly this subscription.
            editAliasToken = eventAggregator.GetEvent<EditApAliasEvent>().Subscribe(OpenAliasWindow);
        }

        private void OpenAliasWindow(IMacAddress bssid)
        {
            AliasWindowViewModel viewModel = aliasWindowViewModel.Value;
            viewModel.Edit(bssid);
            // The main window becomes the owner when an application exists; otherwise the window
            // has no owner.
            var window = new AliasWindow(viewModel) { Owner = Application.Current?.MainWindow };
            // ShowDialog blocks the event handler until the alias window closes.
            window.ShowDialog();
        }

        public void Dispose()
        {
            // Skipped when Initialize never ran and no token exists.
            if (editAliasToken != null)
                eventAggregator.GetEvent<EditApAliasEvent>().Unsubscribe(editAliasToken);
        }
    }
}
