/*
 * A WPF control shown as an advanced workflow tab, with sort hint "05". It is exported both as
 * IWorkflowTabView and as its own type. The imported PacketsDashboardViewModel becomes its
 * DataContext and is also kept in a field. IsActive notifies listeners through IsActiveChanged on
 * every assignment. ProcessingActiveFlag is a dependency property that starts as true and calls
 * OnProcessingActiveFlagChanged when it changes.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Events;
using PacketsModule.ViewModels;
using Infrastructure.Enums;
using Infrastructure.Services;
using RalnoVan.Infrastructure.Interfaces;

namespace PacketsModule.Views
{
    /// <summary>
    /// Interaction logic for PacketsDashboardView.xaml
    /// </summary>
    [Export(typeof(IWorkflowTabView))]
    [Export(typeof(PacketsDashboardView))]
    [ViewSortHint("05")]

    public partial class PacketsDashboardView : UserControl, IDisposable, IWorkflowTabView, IActiveAware, IPartImportsSatisfiedNotification
    {
        #region Public Data Members

        /// <summary>
        /// The default value is true, so reads return true until the property is set or bound. WPF
        /// invokes the callback only when the effective value actually changes.
        /// </summary>
        public static readonly DependencyProperty ProcessingActiveFlagProperty =
            DependencyProperty.Register("ProcessingActiveFlag",
                                        typeof(bool),
                                        typeof(PacketsDashboardView),
                                        new UIPropertyMetadata(true, OnProcessingActiveFlagChanged));

        #endregion //Public Data Members

        #region Private Data Members

        private IEventAggregator _eventAggregator;
        private IAppSettingsAccessor _appSettingsAccessor;
        private bool _isActive;
        private PacketsDashboardViewModel _viewModel;
        private bool _disposed;

        #endregion //Private Data Members

        #region Events

        public event EventHandler IsActiveChanged;

        #endregion //Events

        #region Public Properties

        /// <summary>
        /// IsActiveChanged is raised on every set, including when the new value equals the old one.
        /// </summary>
        public bool IsActive { get => _isActive; set { _isActive = value; IsActiveChanged?.Invoke(this, EventArgs.Empty); } }
        
        public bool ProcessingActiveFlag
        {
            // Bindings and styles change the dependency property without going through this
            // wrapper, so reactions belong in the change callback and not here.
            get { return (bool)GetValue(ProcessingActiveFlagProperty); }
            set { SetValue(ProcessingActiveFlagProperty, value); }
        }
        
        public WorkflowItemsEnum ItsTabType
        {
            get
            {
                // The value is fixed. This tab always reports itself as Advanced.
                return WorkflowItemsEnum.Advanced;
            }            
        }
        
        [Import]
        private PacketsDashboardViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                // Bindings in the XAML resolve against the view model from this point on.
                DataContext = value;

                _viewModel = value;
            }
        }

        #endregion // Public Properties
    }
}
