/*
 * Builds the mini treepie view from its XAML markup.
 */
namespace PacketsModule.Views
{
    public partial class MiniTreepieView
    {
        public MiniTreepieView()
        {
            InitializeComponent();
        }
    }
}
