  #region Namespaces

  using System.Windows.Controls;

  #endregion Namespaces

  namespace SharedVisualizationModule.View
  {
    /// <summary>
    /// Interaction logic for RadioActiveSelectionView.xaml
    /// </summary>
    public partial class RadioActiveSelectionView : UserControl
  {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadioActiveSelectionView"/> class.
        /// </summary>
        public RadioActiveSelectionView()
    {
      InitializeComponent();
      // Merged after InitializeComponent, so the XAML resources are loaded first. Each view gets
      // its own new style instance.
      base.Resources.MergedDictionaries.Add((new RalnoVanInfrastructure.Styles.RalnoVanBaseControlStyle()));
    }
  }
}
