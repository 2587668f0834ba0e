  #region Namespaces

  using System.Windows.Controls;

  #endregion Namespaces

  namespace SharedVisualizationModule.View
  {
    /// <summary>
    /// Interaction logic for TreepieSelector.xaml
    /// </summary>
  public partial class TreepieSelector : UserControl
  {
  }
}
