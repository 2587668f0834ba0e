  #region Namespaces

  using System.Windows.Controls;

  #endregion Namespaces

  namespace SharedVisualizationModule.View
  {
    /// <summary>
    /// Interaction logic for RootActiveSelectionView.xaml
    /// </summary>
  public partial class RootActiveSelectionView : UserControl
  {
        /// <summary>
        /// Initializes a new instance of the <see cref="RootActiveSelectionView"/> class.
        /// </summary>
        public RootActiveSelectionView()
    {
      InitializeComponent();
      // Merged after InitializeComponent, so the XAML resources load first. Every instance creates
      // a new style object.
      base.Resources.MergedDictionaries.Add((new RalnoVanInfrastructure.Styles.RalnoVanBaseControlStyle()));
    }
  }
}
