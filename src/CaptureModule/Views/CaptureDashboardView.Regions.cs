/*
 * Builds the capture dashboard from XAML and, once MEF has supplied the region manager, binds each
 * of three region hosts to the Views of the region it shows. _initialized is set only after that
 * binding.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;

namespace CaptureModule.Views
{
    public partial class CaptureDashboardView : IPartImportsSatisfiedNotification
    {
        [Import]
        private IRegionManager _regionManager;

        public CaptureDashboardView()
        {
            InitializeComponent();
        }

        /// <summary>Each region host shows the views its region holds.</summary>
        public void OnImportsSatisfied()
        {
            // Each host takes the region's live Views collection, so views added later by the
            // module definition appear without rebinding.
            ControlRegionHost.ItemsSource = _regionManager[CaptureDashboardRegionNames.CaptureControlContentRegion].Views;
            DetailsRegionHost.ItemsSource = _regionManager[CaptureDashboardRegionNames.CaptureDetailsContentRegion].Views;
            RecentFilesRegionHost.ItemsSource = _regionManager[CaptureDashboardRegionNames.RecentFilesViewContentRegion].Views;
            _initialized = true;
        }
    }
}
