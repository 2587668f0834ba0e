using System;

namespace FilterProps
{
    /// <summary>A yes/no test on an item that combines with others by and/or.</summary>
    public class BinaryFilterExpression<T>
    {
        private readonly Func<T, bool> predicate;

        public BinaryFilterExpression(Func<T, bool> predicate, bool isAdditive = true)
        {
            this.predicate = predicate;
            IsAdditive = isAdditive;
        }

        /// <summary>True: the filter lets matching items in (or-ed with its kin); false: it keeps matching items out.</summary>
        public bool IsAdditive { get; }

        public bool Evaluate(T item) => predicate(item);

        public BinaryFilterExpression<T> And(BinaryFilterExpression<T> other) =>
            new BinaryFilterExpression<T>(item => Evaluate(item) && other.Evaluate(item), IsAdditive);

        public BinaryFilterExpression<T> Or(BinaryFilterExpression<T> other) =>
            new BinaryFilterExpression<T>(item => Evaluate(item) || other.Evaluate(item), IsAdditive);

        public BinaryFilterExpression<T> Not() => new BinaryFilterExpression<T>(item => !Evaluate(item), IsAdditive);

        public static BinaryFilterExpression<T> True { get; } = new BinaryFilterExpression<T>(item => true);
    }
}

namespace Filters.Models.RadioGroups
{
    /// <summary>What the treepie groups by.</summary>
    public enum GroupType
    {
        Ssid,
        Bssid,
        Client,
    }
}

namespace Filters.Services
{
    using Filters.Models.RadioGroups;

    /// <summary>
    /// Keeps the selected group type in step across the views that each make one of these:
    /// every instance reads and sets the same value and hears every change.
    /// </summary>
    public class SelectedGroupTypeSynchronizer
    {
        private static GroupType selectedGroupType = GroupType.Ssid;
        private static event EventHandler SharedChanged;
        private EventHandler selectedGroupTypeChanged;

        /// <summary>Heard through the shared event only while someone listens, so an instance nobody holds is let go.</summary>
        public event EventHandler SelectedGroupTypeChanged
        {
            add
            {
                if (selectedGroupTypeChanged == null)
                    SharedChanged += OnSharedChanged;
                selectedGroupTypeChanged += value;
            }
            remove
            {
                selectedGroupTypeChanged -= value;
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
                if (selectedGroupType == value)
                    return;
                selectedGroupType = value;
                SharedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
