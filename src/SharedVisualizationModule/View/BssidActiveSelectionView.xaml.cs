  #region Namespaces

  using System.Windows.Controls;

  #endregion Namespaces

  namespace SharedVisualizationModule.View
  {
    /// <summary>
    /// Interaction logic for BssidActiveSelectionView.xaml
    /// </summary>
    public partial class BssidActiveSelectionView : UserControl
  {
        /// <summary>
        /// Initializes a new instance of the <see cref="BssidActiveSelectionView"/> class.
        /// </summary>
        public BssidActiveSelectionView()
    {
      InitializeComponent();
      // Merged after InitializeComponent; each instance adds its own new style dictionary to its
      // resources.
      base.Resources.MergedDictionaries.Add((new RalnoVanInfrastructure.Styles.RalnoVanBaseControlStyle()));
    }
  }
}
