/*
 * MEF sets the imported view model as the view's DataContext, through a property that has only a
 * setter.
 */
using System.ComponentModel.Composition;
using CaptureModule.ViewModels;

namespace CaptureModule.Views
{
    public partial class CaptureControlView
    {
        [Import]
        private CaptureControlViewModel ItsViewModel
        {
            set => DataContext = value;
        }
    }
}
