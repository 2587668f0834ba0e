/*
 * Hosts a treepie side view for reports. The imported TreepieViewModel is handed straight to the
 * child control treepieSideView, and the report name is read back from that child's view model.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.ReportBuilder.Models;
using SharedVisualizationModule.ViewModel;

namespace PacketsModule.Views
{
    [Export]  //Export this class so it can be used by other modules
    public partial class MiniTreepieView : UserControl, IReportDelegate, IReportControlsHost
    {
        private bool _disposed;

        /// <summary>
        /// The property is write-only, so the view model is not kept here. It is only forwarded to
        /// the child.
        /// </summary>
        [Import]
        private TreepieViewModel ViewModel
        {
            set
            {
                treepieSideView.ViewModel = value;
            }
        }

        public string ItsReportName
        {
            get { return treepieSideView.ViewModel.ItsReportName; }
        }
    }
}
