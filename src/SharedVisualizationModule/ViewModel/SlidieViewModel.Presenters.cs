using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Filters.Services;
using Infrastructure.Enums;
using Microsoft.Practices.Prism.Commands;
using PacketModel.Interfaces;
using PacketModel.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using SharedVisualizationModule.Events;

namespace SharedVisualizationModule.ViewModel
{
    public sealed partial class SlidieViewModel
    {
        private TreepieTypeEnum itsType;
        private SelectedPacketHighlightPresenter itsHighlightPresenter;

        [ImportingConstructor]
        public SlidieViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor, PacketBucketsGenerator bucketsGenerator,
                               IPacketCollectionContainer packetCollectionContainer)
        {
            itsEventAggregator = eventAggregator;
            itsAppSettingsAccessor = appSettingsAccessor;
            packetTimeBucketGenerator = bucketsGenerator;
            this.packetCollectionContainer = packetCollectionContainer;
            itsAxesGenerator = new AxesGenerator();
            itsType = appSettingsAccessor.GetValue(SharedVisualizationModuleMagicStrings.Settings.FIRST_TREEPIE_TYPE_KEY, TreepieTypeEnum.BytesPerSecond);
            ItsSize = itsSize = new Size(600, 160);
            ItsResetSlidieRangeCommand = new DelegateCommand(ResetRange);
            bucketsGenerator.PacketBucketsAvailableEvent += OnBucketsAvailable;
            itsPreviewModeSelectionEventPublishedSubscriptionToken = eventAggregator.GetEvent<TreepieTypeSelectedEvent>().Subscribe(type =>
            {
                itsType = type;
                BuildPresenters();
            });
        }

        /// <summary>Seconds from the start of the capture to its end.</summary>
        public double ItsMaximum => (packetTimeBucketGenerator.ItsDataEndTime - packetTimeBucketGenerator.ItsDataStartTime).TotalSeconds;

        /// <summary>The selected part of the capture (seconds from its start): it narrows the working packets through the filter service.</summary>
        public PacketModel.Range ItsSelectedRange
        {
            get => packetTimeBucketGenerator.ItsSelectedRange;
            set
            {
                if (value == null)
                    return;
                packetTimeBucketGenerator.ItsSelectedRange = value;
                DateRange dates = packetTimeBucketGenerator.ItsSelectedDateRange;
                itsEventAggregator.GetEvent<SelectedTimeRangeEvent>().Publish(Tuple.Create(dates.ItsStartTime, dates.ItsEndTime));
                RaisePropertyChanged("ItsSelectedRange");
            }
        }

        private void ResetRange()
        {
            ItsSelectedRange = new PacketModel.Range(0.0, ItsMaximum);
            ItsResetTrigger = !ItsResetTrigger;
            RaisePropertyChanged("ItsResetTrigger");
        }

        private void OnBucketsAvailable(object sender, EventArgs e) => RalnoVan.Infrastructure.ViewModels.UiThread.Invoke(BuildPresenters);

        /// <summary>All buckets in grey, the filtered ones in blue over them, the axes, their ticks and the selected packet.</summary>
        private void BuildPresenters()
        {
            PacketBucketsGenerator generator = packetTimeBucketGenerator;
            itsAxesGenerator.Generate(generator.ItsDataStartTime, generator.ItsDataEndTime,
                                      generator.ItsPacketBucketsMinDict.TryGetValue(itsType, out double min) ? min : 0.0,
                                      generator.ItsPacketBucketsMaxDict.TryGetValue(itsType, out double max) ? max : 0.0, itsType, ItsSize);
            itsPacketPercentagesModel = new PacketTimeBucketPresenter(generator.ItsAllBuckets, generator.ItsPacketBucketsMaxDict, generator.ItsPacketBucketsMinDict, itsType, Colors.LightGray);
            itsArcPercentagesModel = new PacketTimeBucketPresenter(generator.ItsFilteredBuckets, generator.ItsPacketBucketsMaxDict, generator.ItsPacketBucketsMinDict, itsType, Color.FromRgb(0x1F, 0x6F, 0xB5));
            itsHighlightPresenter = new SelectedPacketHighlightPresenter(itsAxesGenerator, generator.ItsDataStartTime)
            {
                ItsSelectedTime = packetCollectionContainer.ItsSelectedPacket?.ItsTimeStamp,
            };
            ItsPresenters = itsPresenters = new List<AbstractPresenter>
            {
                itsPacketPercentagesModel, itsArcPercentagesModel, new XAxisPresenter(itsAxesGenerator), new YAxisPresenter(itsAxesGenerator),
                new TickPresenter(itsAxesGenerator), itsHighlightPresenter,
            };
            ItsAirTimeInvalidTextVisibilityFlag = itsAirTimeInvalidTextVisibilityFlag =
                itsType == TreepieTypeEnum.PercentUtilization && generator.ItsAllBuckets.All(b => b.ItsAggregateAirTimeTicks == 0);
            itsShowGraphsFlag = generator.ItsAllBuckets.Count > 0;
            RaisePropertyChanged("ItsPresenters", "ItsAirTimeInvalidTextVisibilityFlag", "ItsMaximum", "ItsSelectedRange");
        }

        public void Dispose()
        {
            packetTimeBucketGenerator.PacketBucketsAvailableEvent -= OnBucketsAvailable;
            itsEventAggregator.GetEvent<TreepieTypeSelectedEvent>().Unsubscribe(itsPreviewModeSelectionEventPublishedSubscriptionToken);
        }
    }
}

namespace SharedVisualizationModule.View
{
    using SharedVisualizationModule.ViewModel;

    public partial class Slidie
    {
        static Slidie()
        {
            PresentersProperty = DependencyProperty.Register("Presenters", typeof(IList<AbstractPresenter>), typeof(Slidie),
                                                             new PropertyMetadata(null, (d, e) => ((Slidie)d).Draw()));
        }

        public Slidie()
        {
            InitializeComponent();
            SizeChanged += (sender, args) => { Size = args.NewSize; Draw(); };
            rangeSlider.RangeChangeCompleted += (sender, args) =>
                SetValue(RangeProperty, new PacketModel.Range(rangeSlider.RangeStart, rangeSlider.RangeEnd));
        }

        /// <summary>The range the slider selected, in seconds from the start of the capture.</summary>
        public PacketModel.Range Range
        {
            get => (PacketModel.Range)GetValue(RangeProperty);
            set => SetValue(RangeProperty, value);
        }

        /// <summary>Each presenter's bitmap, one over another.</summary>
        private void Draw()
        {
            layers.Children.Clear();
            if (Presenters == null || ActualWidth <= 0 || ActualHeight <= 0)
                return;
            foreach (AbstractPresenter presenter in Presenters)
                layers.Children.Add(new Image { Source = presenter.GetBitmap(new Size(ActualWidth, ActualHeight)), Stretch = Stretch.None });
        }
    }

    public partial class SlidieComboView
    {
        public SlidieComboView()
        {
            InitializeComponent();
        }
    }

    public partial class RangeSlider
    {
        private double dragStart, dragEnd, dragX;

        static RangeSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RangeSlider), new FrameworkPropertyMetadata(typeof(RangeSlider)));
        }

        /// <summary>Registered without a change callback: the thumbs follow the range and its bounds here.</summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == RangeStartProperty || e.Property == RangeEndProperty || e.Property == MinimumProperty || e.Property == MaximumProperty)
                Arrange();
        }

        public RangeSlider()
        {
            SizeChanged += (sender, args) => Arrange();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            itsSelectedRangeBorder = GetTemplateChild(itsSelectedRangeBorderName) as Border;
            itsLeftFillBorder = GetTemplateChild(LeftFillBorder) as Border;
            itsRightFillBorder = GetTemplateChild(RightFillBorder) as Border;
            itsOverlayBorder = GetTemplateChild(itsOverlayBorderName) as Border;
            itsOverlayCanvas = GetTemplateChild(itsOverlayCanvasName) as Canvas;
            itsRangeStartThumb = GetTemplateChild(itsRangeStartThumbName) as Thumb;
            itsRangeEndThumb = GetTemplateChild(itsRangeEndThumbName) as Thumb;
            itsRangeCenterThumb = GetTemplateChild(itsRangeCenterThumbName) as Thumb;
            foreach (Thumb thumb in new[] { itsRangeStartThumb, itsRangeEndThumb, itsRangeCenterThumb }.Where(t => t != null))
            {
                thumb.DragStarted += (sender, e) => { dragStart = RangeStart; dragEnd = RangeEnd; dragX = 0; };
                thumb.DragCompleted += (sender, e) => itsRangeChangeCompleted?.Invoke(this, EventArgs.Empty);
            }
            if (itsRangeStartThumb != null) itsRangeStartThumb.DragDelta += (s, e) => Drag(e.HorizontalChange, true, false);
            if (itsRangeEndThumb != null) itsRangeEndThumb.DragDelta += (s, e) => Drag(e.HorizontalChange, false, true);
            if (itsRangeCenterThumb != null) itsRangeCenterThumb.DragDelta += (s, e) => Drag(e.HorizontalChange, true, true);
            Arrange();
        }

        private double ValuePerPixel => ActualWidth > 0 ? (Maximum - Minimum) / ActualWidth : 0.0;

        /// <summary>Moves the start, the end or both (the centre thumb) within Minimum–Maximum, keeping at least MinimumRangeSpan.</summary>
        internal void Drag(double pixels, bool moveStart, bool moveEnd)
        {
            dragX += pixels;
            double delta = dragX * ValuePerPixel;
            double start = dragStart, end = dragEnd;
            if (moveStart && moveEnd)
            {
                delta = Math.Max(Minimum - dragStart, Math.Min(Maximum - dragEnd, delta));
                start += delta;
                end += delta;
            }
            else if (moveStart)
                start = Math.Max(Minimum, Math.Min(dragStart + delta, dragEnd - MinimumRangeSpan));
            else
                end = Math.Min(Maximum, Math.Max(dragEnd + delta, dragStart + MinimumRangeSpan));
            SetCurrentValue(RangeStartProperty, itsHandleAdjustedRangeStart = start);
            SetCurrentValue(RangeEndProperty, itsHandleAdjustedRangeEnd = end);
            itsRangeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Arrange()
        {
            if (itsOverlayCanvas == null || Maximum <= Minimum || ActualWidth <= 0)
                return;
            double left = (RangeStart - Minimum) / (Maximum - Minimum) * ActualWidth;
            double right = (RangeEnd - Minimum) / (Maximum - Minimum) * ActualWidth;
            Place(itsLeftFillBorder, 0, left);
            Place(itsSelectedRangeBorder, left, right - left);
            Place(itsRangeCenterThumb, left, right - left);
            Place(itsRightFillBorder, right, ActualWidth - right);
            Place(itsRangeStartThumb, left - 4, 8);
            Place(itsRangeEndThumb, right - 4, 8);
        }

        private void Place(FrameworkElement element, double x, double width)
        {
            if (element == null)
                return;
            Canvas.SetLeft(element, x);
            element.Width = Math.Max(0, width);
            element.Height = ActualHeight;
        }
    }
}
