/*
 * Presenter over a list of packet time buckets that keeps per-TreepieTypeEnum maps of maximum
 * values, minimum values and rendered bitmaps, so one instance can hold results for several types
 * while ItsType holds one selected type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infrastructure.Enums;
using PacketModel;

namespace SharedVisualizationModule.ViewModel
{
    public partial class PacketTimeBucketPresenter : AbstractPresenter
    {
        private const int predefinedChartMargin = 15;
        private const int predefinedGraphWidth = 5;

        private const int defaultMargin = 50;
        private const double defaultMinimum = 10.0;

        private IList<PacketTimeBucket> itsPacketTimeBucket;
        /// <summary>
        /// Static, so this map is shared by every instance, unlike the instance-level
        /// ItsPacketBucketsMaxDict property.
        /// </summary>
        private static IDictionary<TreepieTypeEnum, double> itsPacketBucketsMaxDict;
        private Pen itsPen;
        private IDictionary<TreepieTypeEnum, BitmapSource> itsBitmaps;
        private IDictionary<TreepieTypeEnum, double> itsPacketBucketsMaximumDict;
        private IDictionary<TreepieTypeEnum, double> itsPacketBucketsMinimumDict;
        private TreepieTypeEnum itsType;
        private Typeface itsTypeface;

        #region Properties

        protected IDictionary<TreepieTypeEnum, BitmapSource> ItsBitmaps { get; set; }

        /// <summary>
        /// Get-only auto-property, so it can only be set in a constructor.
        /// </summary>
        public int ItsCount { get; }
        public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMaxDict { get; set; }

        public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMinDict { get; set; }

        public IList<PacketTimeBucket> ItsPacketTimeBucket { get; set; }

        public TreepieTypeEnum ItsType { get; set; }

        /// <summary>
        /// Readable by all, writable only by this class and its subclasses.
        /// </summary>
        public Typeface ItsTypeface { get; protected set; }

        #endregion
    }
}
