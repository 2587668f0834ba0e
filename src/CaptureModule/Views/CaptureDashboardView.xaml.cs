using CaptureModule.Interfaces;
using CaptureModule.ViewModels;
using Infrastructure.Enums;
using Infrastructure.Services;
using RalnoVan.Capture;
using RalnoVan.Infrastructure.Windows.Services;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Threading;
using RalnoVan.Infrastructure.Interfaces;

namespace CaptureModule.Views
{
    [Export(typeof(CaptureDashboardView))]
    [ViewSortHint("02")]
    [Export(typeof(IWorkflowTabView))]
    public partial class CaptureDashboardView : UserControl, IWorkflowTabView, IActiveAware
    {
        #region PrivateFields

        /// <summary>
        /// The model for this view
        /// </summary>
        private CaptureDashboardViewModel TheViewModel;

        /// <summary>
        /// A flag that determines whether the tab is active or not.
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// Where the event is stored when an IsActiveChanged event occurs.
        /// </summary>
        private EventHandler _isActiveChanged;

        /// <summary>
        /// Set to true in OnImportsSatisfied, after the region hosts are bound.
        /// </summary>
        private bool _initialized;

        #endregion PrivateFields

        #region PublicInterface

        /// <summary>
        /// Setting the model also sets DataContext, so bindings see it as soon as MEF imports it.
        /// </summary>
        [Import]
        private CaptureDashboardViewModel ItsModel { get => TheViewModel; set => DataContext = TheViewModel = value; }

        /// <summary>
        /// Marks this tab as the capture step of the workflow.
        /// </summary>
        public WorkflowItemsEnum ItsTabType => WorkflowItemsEnum.CAPTURE;

        #endregion PublicInterface

        #region IActiveAware Data & Methods

        #region Properties

        /// <summary>
        /// Gets or sets whether this instance is active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // Only a real change raises IsActiveChanged, so setting the same value again
                // notifies no one.
                if (_isActive == value) return;
                _isActive = value;
                _isActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion Properties

        #region Event Invocators

        /// <summary>
        /// Event is fired whenever the IsActive property changes.
        /// </summary>
        public event EventHandler IsActiveChanged
        {
            // Explicit accessors keep handlers in _isActiveChanged, which the IsActive setter
            // invokes.
            add { _isActiveChanged += value; }
            remove { _isActiveChanged -= value; }
        }

        #endregion Event Invocators

        #endregion IActiveAware Data & Methods
    }
}
