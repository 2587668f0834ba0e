/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CaptureModule.Views
{
    /// <summary>
    /// Interaction logic for IndeterminateProgressBar.xaml
    /// </summary>
    public partial class IndeterminateProgressBar : UserControl
    {
        public IndeterminateProgressBar()
        {
            // This call creates the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
