using System;

namespace Filters.Services
{
    using Filters.Models.RadioGroups;

    /// <summary>
    /// Keeps the selected group type in step across the views that each make one of these:
    /// every instance reads and sets the same value and hears every change.
    /// </summary>
    public class SelectedGroupTypeSynchronizer
    {
        /// <summary>
        /// Static, so every instance reads and writes one shared value; it starts as Ssid.
        /// </summary>
        private static GroupType selectedGroupType = GroupType.Ssid;
        private static event EventHandler SharedChanged;
        private EventHandler selectedGroupTypeChanged;

        /// <summary>Heard through the shared event only while someone listens, so an instance nobody holds is let go.</summary>
        public event EventHandler SelectedGroupTypeChanged
        {
            add
            {
                // Subscribe to the static event only for the first handler. A static event holding
                // an instance nobody else references would keep it alive.
                if (selectedGroupTypeChanged == null)
                    SharedChanged += OnSharedChanged;
                selectedGroupTypeChanged += value;
            }
            remove
            {
                selectedGroupTypeChanged -= value;
                // Unhook from the static event once the last handler is gone.
                if (selectedGroupTypeChanged == null)
                    SharedChanged -= OnSharedChanged;
            }
        }

        private void OnSharedChanged(object sender, EventArgs args) => selectedGroupTypeChanged?.Invoke(sender, args);

        public GroupType ItsSelectedGroupType
        {
            get => selectedGroupType;
            set
            {
                // Setting the current value again raises nothing.
                if (selectedGroupType == value)
                    return;
                selectedGroupType = value;
                // The sender is the instance that made the change, and all listening instances
                // pass it on.
                SharedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
