namespace CaptureModule.Views
{
    /// <summary>
    /// A collection of constants that represent the names or keys that are registered with the Prism Region Manager.
    /// </summary>
    public class CaptureDashboardRegionNames
    {
        /// <summary>
        /// The region name that maps to the Capture Status or Capture Control content area or tab.
        /// </summary>
        public const string CaptureControlContentRegion = "CaptureControlContentRegion";

        /// <summary>
        /// The region name that maps to the Capture Details content area or tab; this includes the chart
        /// views.
        /// </summary>
        public const string CaptureDetailsContentRegion = "CaptureDetailsContentRegion";

        /// <summary>
        /// The region name that maps to the Recent Files content area or tab.
        /// </summary>
        public const string RecentFilesViewContentRegion = "RecentFilesViewContentRegion";
    }
}
