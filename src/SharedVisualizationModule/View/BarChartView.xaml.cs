using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure;
using SharedVisualizationModule.ViewModel;
using Microsoft.Practices.Prism.ViewModel;


namespace SharedVisualizationModule.View
{
    /// <summary>
    ///     Interaction logic for BarChartView.xaml
    /// </summary>
    public partial class BarChartView
    {
        #region Dependency properties

        /// <summary>
        ///     The dependency property for the bar chart height.
        /// </summary>
        public static readonly DependencyProperty BarChartHeightProperty =
            DependencyProperty.Register("BarChartHeight", typeof (double), typeof (BarChartView));

        /// <summary>
        ///     The dependency property for the data dictionary.
        /// </summary>
        public static readonly DependencyProperty DataDictionaryProperty;

        /// <summary>
        ///     The dependency property for the display collection.
        /// </summary>
        public static readonly DependencyProperty DisplayableDataCollectionProperty;

        /// <summary>
        ///     The dependency property for the graph title.
        /// </summary>
        public static readonly DependencyProperty GraphTitleProperty;

        /// <summary>
        ///     The dependency property for the whether the graph shows percentages.
        /// </summary>
        public static readonly DependencyProperty ShowAsPercentageProperty;

        /// <summary>
        ///     The dependency property for the bar units.
        /// </summary>
        public static readonly DependencyProperty UnitLabelProperty;

        #endregion

        #region Backing Property Accessors

        /// <summary>
        ///     The bar chart height used for padding.
        /// </summary>
        public double BarChartHeight
        {
            get
            {
                // Unboxing cast; with no metadata the property reads 0 until set.
                return ((double) (GetValue(BarChartHeightProperty)));
            }
            set
            {
                SetValue(BarChartHeightProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the data dictionary.
        /// </summary>
        /// <value>
        ///     The data dictionary.
        /// </value>
        public Dictionary<double, double> DataDictionary
        {
            get
            {
                // Null until a binding or caller sets it.
                return ((Dictionary<double, double>) (GetValue(DataDictionaryProperty)));
            }
            set
            {
                // Only replacing the dictionary raises a property change; adding entries to the
                // same instance does not.
                SetValue(DataDictionaryProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the display collection.
        /// </summary>
        /// <value>
        ///     The display collection.
        /// </value>
        public ObservableCollection<BarChartBar> DisplayableDataCollection
        {
            get
            {
                // Null until set; the collection reports its own item changes, the property only a
                // replacement.
                return ((ObservableCollection<BarChartBar>) (GetValue(DisplayableDataCollectionProperty)));
            }
            set
            {
                SetValue(DisplayableDataCollectionProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the title of the graph.
        /// </summary>
        /// <value>
        ///     The title of the graph.
        /// </value>
        public string GraphTitle
        {
            get
            {
                // Null until set.
                return ((string) (GetValue(GraphTitleProperty)));
            }
            set
            {
                SetValue(GraphTitleProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to show as percentage.
        /// </summary>
        public bool ShowAsPercentage
        {
            get
            {
                // Reads false until set, the default for bool.
                return ((bool) (GetValue(ShowAsPercentageProperty)));
            }
            set
            {
                SetValue(ShowAsPercentageProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets the unit label.
        /// </summary>
        /// <value>
        ///     The unit label.
        /// </value>
        public string UnitLabel
        {
            get
            {
                // Null until set.
                return ((string) (GetValue(UnitLabelProperty)));
            }
            set
            {
                SetValue(UnitLabelProperty, value);
            }
        }

        #endregion

        #region Constructors

        #endregion

        #region MEF components

        /// <summary>
        ///     Sets the view model.
        /// </summary>
        [Import]
        private BarChartViewModel itsViewModel
        {
            set
            {
                // Setter-only import: MEF hands in the view model, which becomes the DataContext
                // for the XAML bindings; it cannot be read back.
                DataContext = value;
            }
        }

        #endregion

        #region Methods
                                                                       
        #endregion
    }
}
