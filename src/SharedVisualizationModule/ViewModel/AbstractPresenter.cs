/*
 * Base for presenters that render into a bitmap: subclasses build a BitmapSource for a requested
 * size and reset it through ClearBitmap.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infrastructure;
using PacketModel;

namespace SharedVisualizationModule.ViewModel
{
    public abstract partial class AbstractPresenter
    {
        /// <summary>
        /// Protected, so subclasses share it.
        /// </summary>
        protected SolidColorBrush FillBrush;

        #region Properties

        public Color ItsForeColor { get; set; }

        #endregion

        #region Abstract Methods

        public abstract void ClearBitmap();

        public abstract BitmapSource GetBitmap(Size size);

        #endregion
    }
}
