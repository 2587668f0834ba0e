/*
 * Tracks loading, processing and capture progress and picks which one the progress view shows.
 * Each ProgressNotifier turns active when Report gets a value below 1, and inactive at 1 or more.
 * The shared view model listens to all three and re-announces its active notifier and visibility
 * on any of their property changes. WorkflowStatusProvider reports busy while any notifier is
 * active.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Collections.Generic;
using RalnoVan.Infrastructure.ViewModels;

namespace Infrastructure.ViewModels
{
    /// <summary>Progress of one kind of work, from 0 to 1, while it is active.</summary>
    public class ProgressNotifier : NotificationObject
    {
        private bool _activeFlag;
        private float _value;

        public ProgressNotifier(string name, int priority)
        {
            ItsName = name;
            ItsPriority = priority;
        }

        public string ItsName { get; }

        /// <summary>The higher, the more the progress view prefers it when several are active.</summary>
        public int ItsPriority { get; }

        public bool ItsActiveFlag
        {
            get => _activeFlag;
            set
            {
                // Setting the same value again raises no change notification.
                if (_activeFlag == value)
                    return;
                _activeFlag = value;
                RaisePropertyChanged("ItsActiveFlag");
            }
        }

        public float ItsValue
        {
            get => _value;
            // Only Report sets the value, which keeps it in step with the active flag.
            private set
            {
                // Unlike the active flag, every report raises a change, even when the value is
                // unchanged.
                _value = value;
                RaisePropertyChanged("ItsValue");
            }
        }

        public void Report(float value)
        {
            // The value is set first, so a listener that reacts to the active flag already sees
            // the final value; Report(0.4f) activates the notifier and Report(1f) deactivates it.
            ItsValue = value;
            ItsActiveFlag = value < 1f;
        }
    }

    /// <summary>Opening a capture file.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LoadingProgressNotifier : ProgressNotifier
    {
        public LoadingProgressNotifier() : base("Loading", 2) { }
    }

    /// <summary>Building the node tree and the views' data.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ProcessingProgressNotifier : ProgressNotifier
    {
        public ProcessingProgressNotifier() : base("Processing", 1) { }
    }

    /// <summary>A live capture under way.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CapturingProgressNotifier : ProgressNotifier
    {
        public CapturingProgressNotifier() : base("Capturing", 3) { }
    }

    /// <summary>What the progress view shows: the active notifier of highest priority.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ProgressNotificationViewModel : NotificationObject
    {
        private readonly List<ProgressNotifier> _notifiers;

        [ImportingConstructor]
        public ProgressNotificationViewModel(LoadingProgressNotifier loading, ProcessingProgressNotifier processing, CapturingProgressNotifier capturing)
        {
            _notifiers = new List<ProgressNotifier> { loading, processing, capturing };
            // Any property change, value updates included, makes the view re-read both derived
            // properties.
            foreach (var notifier in _notifiers)
                notifier.PropertyChanged += (sender, args) => RaisePropertyChanged("ItsActiveNotifier", "ItsProgressVisibleFlag");
        }

        /// <summary>
        /// The highest priority wins among active notifiers: capturing 3, loading 2, processing 1.
        /// With loading and processing both active, loading is shown; with none active the result
        /// is null.
        /// </summary>
        public ProgressNotifier ItsActiveNotifier =>
            _notifiers.Where(n => n.ItsActiveFlag).OrderByDescending(n => n.ItsPriority).FirstOrDefault();

        public bool ItsProgressVisibleFlag => ItsActiveNotifier != null;
    }
}

namespace Infrastructure.ViewModels
{
    /// <summary>Busy while any progress notifier is active.</summary>
    [Export(typeof(RalnoVan.Infrastructure.Interfaces.IWorkflowStatusProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WorkflowStatusProvider : RalnoVan.Infrastructure.Interfaces.IWorkflowStatusProvider
    {
        private readonly ProgressNotificationViewModel progress;

        [ImportingConstructor]
        public WorkflowStatusProvider(ProgressNotificationViewModel progress)
        {
            this.progress = progress;
        }

        /// <summary>
        /// This matches the progress view being visible, which holds exactly when some notifier is
        /// active.
        /// </summary>
        public bool ItsBusyFlag => progress.ItsProgressVisibleFlag;
    }
}
