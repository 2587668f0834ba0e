/*
 * Builds the main window from the composition container: the Tools menu binds to the shared menu
 * service, and every exported workflow view becomes one tab, ordered by its ViewSortHint text.
 * UserMessageEvent messages appear as warning boxes. File → Open publishes OpenFileEvent, the same
 * event the recent-file button publishes.
 */
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Win32;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Shell
{
    /// <summary>The main window: one tab per exported workflow view, in [ViewSortHint] order, and File → Open.</summary>
    public partial class Shell : Window
    {
        private readonly IEventAggregator _eventAggregator;

        public Shell(CompositionContainer container)
        {
            InitializeComponent();
            _eventAggregator = container.GetExportedValue<IEventAggregator>();
            ToolsMenu.ItemsSource = container.GetExportedValue<RalnoVan.Infrastructure.Windows.MenuManager.IMenuService>().ItsMenuItems;
            // Views without a hint sort as an empty string, so they come before any hinted view,
            // and because OrderBy is stable, views with equal hints keep the container's order.
            var views = container.GetExportedValues<IWorkflowTabView>()
                                 .OrderBy(SortHint, System.StringComparer.Ordinal);
            foreach (IWorkflowTabView view in views)
                WorkflowTabs.Items.Add(new TabItem { Header = TabHeader(view), Content = view });
            // BeginInvoke queues the message box on the window's thread, so a publisher on any
            // thread returns at once instead of waiting for the user.
            _eventAggregator.GetEvent<UserMessageEvent>().Subscribe(message =>
                Dispatcher.BeginInvoke(new System.Action(() => MessageBox.Show(this, message, Title, MessageBoxButton.OK, MessageBoxImage.Warning))));
        }

        /// <summary>The dashboard's title when its view model has one, else the workflow it belongs to.</summary>
        internal static string TabHeader(IWorkflowTabView view) =>
            ((view as FrameworkElement)?.DataContext as RalnoVan.Infrastructure.Windows.Interfaces.IDashboardView)?.ItsTitle ?? view.ItsTabType.ToString();

        internal static string SortHint(object view) =>
            view.GetType().GetCustomAttributes(typeof(ViewSortHintAttribute), true).Cast<ViewSortHintAttribute>().FirstOrDefault()?.Hint ?? string.Empty;

        private void OnOpenClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = "Capture files (*.pcap;*.pcapng;*.cap)|*.pcap;*.pcapng;*.cap|All files (*.*)|*.*" };
            // ShowDialog returns a nullable bool, and a cancel gives false, so nothing is
            // published.
            if (dialog.ShowDialog(this) == true)
                _eventAggregator.GetEvent<OpenFileEvent>().Publish(dialog.FileName);
        }

        private void OnExitClick(object sender, RoutedEventArgs e) => Close();
    }
}
