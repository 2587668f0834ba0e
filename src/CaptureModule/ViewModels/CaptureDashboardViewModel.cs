/*
 * Exported view model for the capture tab of the dashboard, meeting the dashboard view contract
 * with a read-only title plus a tab tag and activation flag that callers may set.
 */
using RalnoVan.Infrastructure.Windows.Interfaces; //for IDashboardView
using System.ComponentModel.Composition;

namespace CaptureModule.ViewModels
{
    [Export]
    public partial class CaptureDashboardViewModel : Microsoft.Practices.Prism.ViewModel.NotificationObject, IDashboardView
    {
        #region PrivateFields

        private readonly string _title;

        #endregion PrivateFields

        #region PublicProperties

        public bool ItsCanBecomeActiveFlag { get; set; }

        public string ItsTabTag { get; set; }

        #endregion PublicProperties

        #region Properties and Indexers

        /// <summary>
        /// Returns the readonly field, so the title cannot change after construction.
        /// </summary>
        public string ItsTitle => _title;
        #endregion Properties and Indexers
    }
}
