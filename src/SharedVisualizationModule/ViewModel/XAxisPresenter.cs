  #region Namespaces

  using Shared;
  using System.Windows;
  using System.Windows.Media.Imaging;

  #endregion Namespaces Statements

  namespace SharedVisualizationModule.ViewModel 
  {
    public enum AxisLabelPlacementEnumeration
  {
    None,
    Min,
    Max,
    MinMax,
  }

 public enum AxisTickMarkEnumeration
  {
    None,
    Centered,
    Bordering,
  }

    /// <seealso cref="SharedVisualizationModule.ViewModel.AbstractPresenter" />
    public partial class XAxisPresenter : AbstractPresenter
  {
    /// <summary>
    /// The axes generator, to assist with scaling
    /// </summary>
        private readonly AxesGenerator axesGenerator;

        /// <summary>
        /// The background of the x-axis
        /// </summary>
        private BitmapSource background;
  }
}
