  #region Namespaces

  using System.Windows.Controls;

  #endregion Namespaces

  namespace SharedVisualizationModule.View
  {
    /// <summary>
    /// Interaction logic for ClientActiveSelectionView.xaml
    /// </summary>
    public partial class ClientActiveSelectionView : UserControl
  {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientActiveSelectionView"/> class.
        /// </summary>
        public ClientActiveSelectionView()
    {
      InitializeComponent();
      // Merged after InitializeComponent; every instance adds a new base style dictionary to its
      // own resources.
      base.Resources.MergedDictionaries.Add((new RalnoVanInfrastructure.Styles.RalnoVanBaseControlStyle()));
    }
  }
}
