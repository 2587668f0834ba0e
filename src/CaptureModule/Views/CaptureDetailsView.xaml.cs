/*
 * Code-behind for the capture details panel, into which composition injects its view model through
 * a write-only property.
 */
using CaptureModule.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using CaptureModule.ViewModels;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Infrastructure.Interfaces;

namespace CaptureModule.Views
{
    [Export]
    public partial class CaptureDetailsView : UserControl
    {
        #region PrivateFields
        [Import]
        private CaptureDetailsViewModel ItsModel
        {
            set
            {
                // The model is stored nowhere but the data context, so XAML bindings are the only
                // link the view keeps to it.
                DataContext = value;
            }
        }
        private bool _initialized;
        #endregion PrivateFields
    }
}
