using System.Windows;
using System.Windows.Controls;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for TreepieTitleUserControl.xaml
    /// </summary>
    public partial class TreepieTitleUserControl : UserControl
    {
        #region Dependency properties

        /// <summary>
        /// The dependency property for the title.
        /// </summary>
        public static DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(TreepieTitleUserControl));

        #endregion

        #region Backing Property Accessors

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                // Bindings and styles write TitleProperty directly and bypass this wrapper, so
                // keep it to GetValue and SetValue. No default is registered, so this is null
                // until set.
                return ((string) (GetValue(TitleProperty)));
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        #endregion
    }
}
