using System;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi;
using SharedVisualizationModule.ViewModel;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;

using Infrastructure.Enums;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// The range slider control that changes time range visualized in the slidie.
    /// </summary>
    public partial class Slidie
    {
        #region Dependancy properties

        /// <summary>
        /// A dependency property for the airtime invalid visibility flag.
        /// </summary>
        public static readonly DependencyProperty AirTimeInvalidTextVisibilityFlagProperty =
            DependencyProperty.Register("AirTimeInvalidTextVisibilityFlag", typeof(bool), typeof(Slidie), new PropertyMetadata(false));

        /// <summary>
        /// The presenter dependency property.
        /// </summary>
        public static DependencyProperty PresentersProperty;

        /// <summary>
        /// Sets the Range property.
        /// </summary>
        public static readonly DependencyProperty RangeProperty =
            DependencyProperty.Register("Range", typeof (PacketModel.Range), typeof (Slidie), new PropertyMetadata(null));

        /// <summary>
        /// Defines the ResetTrigger property.
        /// </summary>
        public static readonly DependencyProperty ResetTriggerProperty =
            DependencyProperty.Register("ResetTrigger", typeof(bool), typeof(Slidie), new PropertyMetadata(false));

        /// <summary>
        /// Defines the Size property.
        /// </summary>
        public static readonly DependencyProperty SizeProperty =
            DependencyProperty.Register("Size", typeof(Size), typeof(Slidie), new PropertyMetadata(new Size(200, 100)));

        /// <summary>
        /// Defines the Title property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(Slidie), new PropertyMetadata("My Slidie", null)); 

        #endregion

        #region Backing Properties

        /// <summary>
        /// A property to set/get if the presenters should show airtime invalid or not.
        /// </summary>
        public bool AirTimeInvalidTextVisibilityFlag
        {
            get
            {
                return ((bool)(GetValue(AirTimeInvalidTextVisibilityFlagProperty)));
            }

            set
            {
                SetValue(AirTimeInvalidTextVisibilityFlagProperty, value);
            }
        }

        /// <summary>
        /// A collection of the AbstractPresenters assigned to the slidie.
        /// </summary>
        public IList<AbstractPresenter> Presenters
        {
            get
            {
                // Null until a list is assigned. Draw then shows nothing.
                return ((IList<AbstractPresenter>) (GetValue(PresentersProperty)));
            }
            set
            {
                SetValue(PresentersProperty, value);
            }
        }

        /// <summary>
        /// A property to set/get the ResetTriggerProperty.
        /// </summary>
        public bool ResetTrigger
        {
            get
            {
                return ((bool) (GetValue(ResetTriggerProperty)));
            }
            set
            {
                SetValue(ResetTriggerProperty, value);
            }
        }

        /// <summary>
        /// A property to set/get the SizeProperty.
        /// </summary>
        public Size Size
        {
            get
            {
                // Defaults to 200 by 100 until the first SizeChanged replaces it with the rendered
                // size.
                return ((Size) (GetValue(SizeProperty)));
            }

            set
            {
                // Setting this does not resize the control. The next SizeChanged overwrites it.
                SetValue(SizeProperty, value);
            }
        }

        /// <summary>
        /// A property to set/get the TitleProperty.
        /// </summary>
        public string Title
        {
            get
            {
                // Defaults to "My Slidie" until a title is set.
                return ((string) (GetValue(TitleProperty)));
            }

            set
            {
                SetValue(TitleProperty, value);
            }
        }

        #endregion

        #region Methods

        #endregion

        #region Event-handling methods

        #endregion
    }
}
