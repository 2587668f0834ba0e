/*
 * Presenter whose axes generator, minimum bucket time and pen are fixed at construction, while its
 * bitmap can be replaced.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infrastructure;

namespace SharedVisualizationModule.ViewModel
{
    public partial class SelectedPacketHighlightPresenter : AbstractPresenter
    {
        #region Constants

        /// <summary>
        /// Public const, so callers compile in the value and must be rebuilt if it changes.
        /// </summary>
        public const double NUDGE_FACTOR = 2.5;
        private const int predefinedChartMargin = 5;
        private const int predefinedWidth = 10;

        #endregion

        #region Fields

        private readonly AxesGenerator itsAxesGenerator;
        private readonly DateTime itsPacketTimeBucketMinimum;
        private BitmapSource itsBitmap;
        private readonly Pen itsPen;

        #endregion
    }
}
