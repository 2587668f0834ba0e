/*
 * Code-behind for a user control exported to MEF under its own type; the constructor loads its
 * XAML layout.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace CaptureModule.Views
{
    /// <summary>
    /// Interaction logic for CaptureControlView.xaml
    /// </summary>
    [Export(typeof(CaptureControlView))]
    public partial class CaptureControlView : UserControl
    {
        public CaptureControlView()
        {
            // The XAML-declared child elements exist only after this call.
            InitializeComponent();
        }
    }
}
