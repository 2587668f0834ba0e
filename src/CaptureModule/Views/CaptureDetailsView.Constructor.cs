/*
 * Loads the details view's XAML, then marks the view initialized.
 */
namespace CaptureModule.Views
{
    public partial class CaptureDetailsView
    {
        public CaptureDetailsView()
        {
            InitializeComponent();
            _initialized = true;
        }
    }
}
