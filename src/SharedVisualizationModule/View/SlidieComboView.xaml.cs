using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using Microsoft.Practices.Prism;
using SharedVisualizationModule.ViewModel;
using Microsoft.Practices.Prism.ViewModel;

using Filters.Services;
using Infrastructure;
using RalnoVan.ReportBuilder.Models;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for the real time combined close button, slidie
    /// and global selection options for how we're viz-ing the WiFi... data.
    /// </summary>
    [Export]
    public partial class SlidieComboView : IReportDelegate, IReportControlsHost, IActiveAware
    {
        #region Backing fields

        /// <summary>
        /// Is the view active?
        /// </summary>
        private bool isActive;

        #endregion

        #region Methods

        #endregion

        #region Backing Property Accessors

        /// <summary>
        /// Gets or sets whether or not the view is active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                // The event fires on every set, even when the value does not change, and handlers
                // get null event args.
                isActive = value;
                if (IsActiveChanged != null)
                {
                    IsActiveChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Determines the name for the slidie combo on the sidebar, exporting for 
        /// use in the sidebar viewmodel so that we can route key key [mg] down
        /// and home and press the correct key.
        /// </summary>
        public string ItsReportName => Infrastructure.Constants.ViewNames.LEFTNAV_SLIDIEBARREPORTER_VIEW;

        #endregion

        #region MEF components

        /// <summary>
        /// This will be the one time to set this thing, which is a viewmodel itself
        /// that hosts the slidie viewmodel that is in charge of cleanest data and state interplay for this
        /// usercontrol.
        /// </summary>
        [Import]
        public SlidieViewModel SlidieViewModel
        {
            // Write-only import that goes to the inner SlidieView's DataContext, not to this
            // control's.
            set
            {
                SlidieView.DataContext = value;
            }
        }

        /// <summary>
        /// Sets the view model.
        /// </summary>
        [Import]
        private TreepieSelectorViewModel itsTreepieSelectorViewModel
        {
            // MEF can set this private import. It becomes the DataContext of the whole control, so
            // bindings outside SlidieView resolve against TreepieSelectorViewModel.
            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region Event-handling methods

        /// <summary>
        /// Handles the event for the IsActiveChanged event. <see cref="IsActiveChanged"/>
        /// </summary>
        public event EventHandler IsActiveChanged;

        #endregion
    }
}
