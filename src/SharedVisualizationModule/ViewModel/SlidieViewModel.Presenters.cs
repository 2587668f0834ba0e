/*
 * Drives the time chart and range slider. When the bucket generator reports buckets (moved onto
 * the UI thread), or a treepie type is chosen, BuildPresenters regenerates the axes and replaces
 * the presenter stack. Setting ItsSelectedRange stores the range in seconds on the generator, then
 * publishes the generator's resulting date range as a SelectedTimeRangeEvent. The presenter list
 * order is the drawing order. Dispose removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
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
        /// <summary>
        /// Starts from the saved setting, or BytesPerSecond if there is none, and changes with each
        /// TreepieTypeSelectedEvent.
        /// </summary>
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
            // The axes are laid out for this fixed 600 × 160 size.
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
                // A null range is ignored and the previous selection stays.
                if (value == null)
                    return;
                packetTimeBucketGenerator.ItsSelectedRange = value;
                // The date range is read after the new range is stored, so the published bounds
                // follow this selection.
                DateRange dates = packetTimeBucketGenerator.ItsSelectedDateRange;
                itsEventAggregator.GetEvent<SelectedTimeRangeEvent>().Publish(Tuple.Create(dates.ItsStartTime, dates.ItsEndTime));
                RaisePropertyChanged("ItsSelectedRange");
            }
        }

        private void ResetRange()
        {
            // A reset selects the whole capture, from 0 to ItsMaximum seconds.
            ItsSelectedRange = new PacketModel.Range(0.0, ItsMaximum);
            // Flipping the flag changes it on every reset, so the view sees a change even when the
            // range was already full.
            ItsResetTrigger = !ItsResetTrigger;
            RaisePropertyChanged("ItsResetTrigger");
        }

        /// <summary>
        /// The presenters create brushes and pens, which belong to the thread that creates them, so
        /// building runs through the UI-thread helper.
        /// </summary>
        private void OnBucketsAvailable(object sender, EventArgs e) => RalnoVan.Infrastructure.ViewModels.UiThread.Invoke(BuildPresenters);

        /// <summary>All buckets in grey, the filtered ones in blue over them, the axes, their ticks and the selected packet.</summary>
        private void BuildPresenters()
        {
            PacketBucketsGenerator generator = packetTimeBucketGenerator;
            // The axes are generated first because the axis, tick and highlight presenters read
            // this generator. A type missing from the dictionaries uses 0 for its bound.
            itsAxesGenerator.Generate(generator.ItsDataStartTime, generator.ItsDataEndTime,
                                      generator.ItsPacketBucketsMinDict.TryGetValue(itsType, out double min) ? min : 0.0,
                                      generator.ItsPacketBucketsMaxDict.TryGetValue(itsType, out double max) ? max : 0.0, itsType, ItsSize);
            // All buckets in grey go first, and the filtered buckets in blue go over them. Both
            // use the same maximum dictionary, so their heights compare directly.
            itsPacketPercentagesModel = new PacketTimeBucketPresenter(generator.ItsAllBuckets, generator.ItsPacketBucketsMaxDict, generator.ItsPacketBucketsMinDict, itsType, Colors.LightGray);
            itsArcPercentagesModel = new PacketTimeBucketPresenter(generator.ItsFilteredBuckets, generator.ItsPacketBucketsMaxDict, generator.ItsPacketBucketsMinDict, itsType, Color.FromRgb(0x1F, 0x6F, 0xB5));
            // The highlight starts at the currently selected packet's timestamp, or null when no
            // packet is selected.
            itsHighlightPresenter = new SelectedPacketHighlightPresenter(itsAxesGenerator, generator.ItsDataStartTime)
            {
                ItsSelectedTime = packetCollectionContainer.ItsSelectedPacket?.ItsTimeStamp,
            };
            // Slidie stacks these in order, so the highlight line is drawn over everything else.
            ItsPresenters = itsPresenters = new List<AbstractPresenter>
            {
                itsPacketPercentagesModel, itsArcPercentagesModel, new XAxisPresenter(itsAxesGenerator), new YAxisPresenter(itsAxesGenerator),
                new TickPresenter(itsAxesGenerator), itsHighlightPresenter,
            };
            // The warning shows only for utilization when no bucket has airtime; with no buckets
            // at all, All is true, so it also shows.
            ItsAirTimeInvalidTextVisibilityFlag = itsAirTimeInvalidTextVisibilityFlag =
                itsType == TreepieTypeEnum.PercentUtilization && generator.ItsAllBuckets.All(b => b.ItsAggregateAirTimeTicks == 0);
            itsShowGraphsFlag = generator.ItsAllBuckets.Count > 0;
            // ItsMaximum and ItsSelectedRange are raised too, because new buckets can change the
            // capture's bounds.
            RaisePropertyChanged("ItsPresenters", "ItsAirTimeInvalidTextVisibilityFlag", "ItsMaximum", "ItsSelectedRange");
        }

        public void Dispose()
        {
            packetTimeBucketGenerator.PacketBucketsAvailableEvent -= OnBucketsAvailable;
            itsEventAggregator.GetEvent<TreepieTypeSelectedEvent>().Unsubscribe(itsPreviewModeSelectionEventPublishedSubscriptionToken);
        }
    }
}
