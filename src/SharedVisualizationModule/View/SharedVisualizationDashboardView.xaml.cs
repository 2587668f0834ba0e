  #region Namespaces

  using System.Windows.Controls;

  #endregion Namespaces

  namespace SharedVisualizationModule.View
  {
    /// <summary>
    /// Interaction logic for SharedVisualizationDashboardView.xaml
    /// </summary>
  public partial class SharedVisualizationDashboardView : UserControl
  {
    /// <summary>
        /// Initializes a new instance of the <see cref="SharedVisualizationDashboardView"/> class.
        /// </summary>
        public SharedVisualizationDashboardView()
    {
      InitializeComponent();
      // Added after InitializeComponent, so the XAML resources load first. Each dashboard view
      // gets its own style instance.
      base.Resources.MergedDictionaries.Add((new RalnoVanInfrastructure.Styles.RalnoVanBaseControlStyle()));
    }
  }
}
