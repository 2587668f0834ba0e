/*
 * Tracks which of three treepie types (bytes, packets or time) the user has picked, as three
 * checked flags of which the setters in this file leave exactly one true. The constructor sets the
 * flags from the stored setting without publishing anything. Each of the three commands goes
 * through Select, which updates the flags and then publishes TreepieTypeSelectedEvent.
 * TreepieViewModel handles that event by saving the setting and redrawing. The selectors are
 * switched on when PacketsReadyEvent arrives, and Dispose removes that subscription through the
 * token saved here.
 */
using System.ComponentModel.Composition;
using Infrastructure.Enums;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using SharedVisualizationModule.Events;

namespace SharedVisualizationModule.ViewModel
{
    public partial class TreepieSelectorViewModel
    {
        [ImportingConstructor]
        public TreepieSelectorViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
        {
            itsEventAggregator = eventAggregator;
            ItsBytesCheckedHandler = new DelegateCommand(() => Select(TreepieTypeEnum.BytesPerSecond));
            ItsPacketsCheckedHandler = new DelegateCommand(() => Select(TreepieTypeEnum.PacketsPerSecond));
            ItsTimeCheckedHandler = new DelegateCommand(() => Select(TreepieTypeEnum.PercentUtilization));
            // This reads the same setting key, with the same BytesPerSecond default, that
            // TreepieViewModel reads at startup, so the checked button and the drawn treepie begin
            // on the same type.
            SetFlags(appSettingsAccessor.GetValue(SharedVisualizationModuleMagicStrings.Settings.FIRST_TREEPIE_TYPE_KEY, TreepieTypeEnum.BytesPerSecond));
            // The token is kept so that Dispose can unsubscribe. Without that, the event
            // aggregator would keep calling into this view model.
            itsSelectorsEnabledToken = eventAggregator.GetEvent<PacketsReadyEvent>().Subscribe(_ => ItsSelectorsEnabledFlag = true);
        }

        /// <summary>The treepie type the checked flag stands for.</summary>
        public TreepieTypeEnum ItsSelectedType =>
            ItsPacketsCheckedFlag == true ? TreepieTypeEnum.PacketsPerSecond
            : ItsTimeCheckedFlag == true ? TreepieTypeEnum.PercentUtilization
            : TreepieTypeEnum.BytesPerSecond;

        /// <summary>
        /// For each of the three enum values, exactly one flag ends up true. Any other value leaves
        /// all three false, and ItsSelectedType then falls through to BytesPerSecond.
        /// </summary>
        private void SetFlags(TreepieTypeEnum type)
        {
            ItsBytesCheckedFlag = type == TreepieTypeEnum.BytesPerSecond;
            ItsPacketsCheckedFlag = type == TreepieTypeEnum.PacketsPerSecond;
            ItsTimeCheckedFlag = type == TreepieTypeEnum.PercentUtilization;
        }

        /// <summary>
        /// The flags are set before the event is published, so a handler that reads ItsSelectedType
        /// sees the new type.
        /// </summary>
        public void Select(TreepieTypeEnum type)
        {
            SetFlags(type);
            itsEventAggregator.GetEvent<TreepieTypeSelectedEvent>().Publish(type);
        }

        public void Dispose()
        {
            itsEventAggregator.GetEvent<PacketsReadyEvent>().Unsubscribe(itsSelectorsEnabledToken);
        }
    }
}
