  #region Namespaces

  using Shared;
  using System.Windows;
  using System.Windows.Media.Imaging;

  #endregion Namespaces Statements

  namespace SharedVisualizationModule.ViewModel
  {
    /// <seealso cref="SharedVisualizationModule.ViewModel.AbstractPresenter" />
    public partial class YAxisPresenter : AbstractPresenter
  {
    /// <summary>
    /// The width const
    /// </summary>
        private const int WidthConst = 15;

        /// <summary>
        /// The left margin const
        /// </summary>
        private const int LeftMarginConst = 3;

        /// <summary>
        /// The top margin const
        /// </summary>
        private const int TopMarginConst = 50;

        /// <summary>
        /// The bottom margin const
        /// </summary>
        private const int BottomMarginConst = 10;

        /// <summary>
        /// The axes generator, to assist with scaling
        /// </summary>
        private readonly AxesGenerator axesGenerator;

        /// <summary>
        /// The background of the y-axis, if there is one
        /// </summary>
        private BitmapSource background;
  }
}
