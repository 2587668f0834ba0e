  #region Namespaces

  using Shared;
  using System.Windows;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;

  #endregion Namespaces Statements

  namespace SharedVisualizationModule.ViewModel
  {
    /// <summary>
    /// TickPresenter
    /// </summary>
    public partial class TickPresenter : AbstractPresenter
  {
    /// <summary>
    /// The TickPresenter thickness const.
    /// </summary>
        private const double Thickness = 15.0;

        /// <summary>
        /// The left margin const.
        /// </summary>
        private const double LeftMargin = 5.0;

        /// <summary>
        /// The top margin const.
        /// </summary>
        private const double TopMargin = 50.0;

        /// <summary>
        /// The right margin const.
        /// </summary>
        private const double RightMargin = 5.0;

        /// <summary>
        /// The bottom margin const.
        /// </summary>
        private const double BottomMargin = 5.0;

        /// <summary>
        /// The ticklength const.
        /// </summary>
        private const double ticklength = 10.0;

        /// <summary>
        /// The axes generator, to assist with scaling
        /// </summary>
        private readonly AxesGenerator axesGenerator;

        /// <summary>
        /// The background of the tick presenter
        /// </summary>
        private BitmapSource background;

        /// <summary>
        /// The positive tick pen
        /// </summary>
        private readonly Pen tickPositive = new Pen(MG3Brushes.RalnoVanBlue, 1);

        /// <summary>
        /// The negative tick pen
        /// </summary>
        private readonly Pen tickNegative = new Pen(MG3Brushes.RalnoVanBlue, 1);
  }
}
