/*
 * Shows the file named by the LastCaptureFile setting on one button and, on click, publishes an
 * OpenFileEvent with its full path. The setting is read only in Refresh, which runs on every
 * Loaded event, so a value written while the view is on screen appears only after the view loads
 * again.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;

namespace Infrastructure.Views
{
    /// <summary>The capture file opened last (the "LastCaptureFile" setting), opened again with a click.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class RecentFilesView : UserControl
    {
        public const string LastCaptureFileSetting = "LastCaptureFile";
        private readonly IEventAggregator eventAggregator;
        private readonly IAppSettingsAccessor settings;

        [ImportingConstructor]
        public RecentFilesView(IEventAggregator eventAggregator, IAppSettingsAccessor settings)
        {
            InitializeComponent();
            this.eventAggregator = eventAggregator;
            this.settings = settings;
            Loaded += (sender, args) => Refresh();
        }

        private void Refresh()
        {
            string file = settings.GetValue(LastCaptureFileSetting, string.Empty);
            // An empty setting shows the placeholder, and File.Exists on an empty path is false,
            // so the button is then disabled.
            RecentFileButton.Content = file.Length == 0 ? "(none yet)" : Path.GetFileName(file);
            RecentFileButton.Tag = file;
            RecentFileButton.IsEnabled = File.Exists(file);
        }

        private void OnOpenClick(object sender, RoutedEventArgs e) => eventAggregator.GetEvent<OpenFileEvent>().Publish((string)RecentFileButton.Tag);
    }
}
