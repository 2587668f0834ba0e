using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Events;
using SharedVisualizationModule.ViewModel;
using System.Windows.Shapes;
using Microsoft.Practices.Prism.ViewModel;

using Infrastructure.Enums;
using SharedVisualizationModule;
using RalnoVan.Infrastructure.Services;


namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for TreepieUserControl.xaml
    /// </summary>
    public partial class TreepieUserControl
    {
        #region CONSTANTS

        /// <summary>
        /// The name of the back arrow element.
        /// </summary>
        private const string BACKARROWNAME = "backArrow";

        #endregion

        #region Dependency Properties

        /// <summary>
        /// The property for the air-time-invalid visibility.
        /// </summary>
        public static readonly DependencyProperty AirTimeInvalidTextVisibilityProperty =
            DependencyProperty.Register(
                "AirTimeInvalidTextVisibilityFlag", 
                typeof (bool), 
                typeof (TreepieUserControl), 
                new PropertyMetadata(false));

        /// <summary>
        /// Represents a collection of initial Arcs to be drawn on a chart.
        /// </summary>
        public static readonly DependencyProperty ArcListProperty =
            DependencyProperty.Register(
                "ArcList", 
                typeof (List<Arc>), 
                typeof (TreepieUserControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Represents a collection of ARCs identified through the double
        /// click or left click events, used to track visualizing an ARC
        /// among several ARCs.
        /// </summary>
        public static readonly DependencyProperty ArcSelectedByLeftClickProperty =
            DependencyProperty.Register(
                "ArcSelectedByLeftClick",
                typeof(Arc),
                typeof(TreepieUserControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Represents a collection of ARCs selected by the right click that get
        /// highlighted in somewhat similar fashion (denoted by subservient flag).
        /// </summary>
        public static readonly DependencyProperty ArcSelectedByRightClickProperty =
            DependencyProperty.Register(
                "ArcSelectedByRightClick",
                typeof(Arc),
                typeof(TreepieUserControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Dependency property for the visibility of an arc.
        /// </summary>
        public static readonly DependencyProperty ArcVisibilityProperty =
            DependencyProperty.Register("ArcVisibilityFlag", typeof(bool), typeof(TreepieUserControl), new PropertyMetadata(false));

        /// <summary>
        /// Whether our 'home sweet home' treepie is the one that should be displayed...
        /// </summary>
        public static readonly DependencyProperty AtHomeProperty =
            DependencyProperty.Register("AtHome", typeof (bool), typeof (TreepieUserControl), new PropertyMetadata(false));

        /// <summary>
        /// The property that determines whether or not the Active Selection has changed and we need to
        /// clear out the treepie's arcs and sub arcs (data) to get ready to visualize the new data.
        /// </summary>
        public static readonly DependencyProperty ClearOldTreepiesProperty =
            DependencyProperty.Register("ClearOldTreepiesFlag", typeof(bool), typeof(TreepieUserControl), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for whether or not the treepies should be visualized...
        /// </summary>
        public static readonly DependencyProperty IsVisualizeTreepieFlagProperty =
            DependencyProperty.Register("IsVisualizeTreepieFlag", typeof(bool), typeof(TreepieUserControl), new PropertyMetadata(true));

        /// <summary>
        /// The origin point of the container it resides within, needed for shifting the wrapper container.
        /// </summary>
        public static readonly DependencyProperty OriginProperty =
            DependencyProperty.Register("Origin", typeof(Point), typeof(TreepieUserControl));

        /// <summary>
        /// The property that is related to where the radio buttons as treepies should "transfer" over to if someone clicks on the treepie... 
        /// </summary>
        public static readonly DependencyProperty SelectedTreepieProperty =
            DependencyProperty.Register("SelectedTreepie", typeof(TreepieTypeEnum), typeof(TreepieUserControl), new PropertyMetadata(default(TreepieTypeEnum)));

        /// <summary>
        /// Dependency property for the splash text label.
        /// </summary>
        public static readonly DependencyProperty SplashTextVisibilityProperty =
            DependencyProperty.Register(
                "SplashTextVisibilityFlag",
                typeof(bool),
                typeof(TreepieUserControl), new PropertyMetadata(false));

        /// <summary>
        /// Title of the treepie.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(TreepieUserControl));

        /// <summary>
        /// The TorchTransfered property, used because we have to publish AS every time we switch a treepie if the treepie
        /// corresponding to the state of our radio buttons (aka the torch) exists within a breadcrumb of treepies. 
        /// </summary>
        public static readonly DependencyProperty TorchTransferedProperty =
            DependencyProperty.Register("TorchTransfered", typeof(bool), typeof(TreepieUserControl), new PropertyMetadata(false));

        /// <summary>
        /// The length of the radius of the circle treepie that holds the arcs and sub arcs corresponding to device and ssid data.
        /// </summary>
        public static readonly DependencyProperty TreepieRadiusProperty =
            DependencyProperty.Register("TreepieRadius", typeof (double), typeof (TreepieUserControl));

        /// <summary>
        /// The property related to where the treepie(s) are currently located on screen.
        /// </summary>
        public static readonly DependencyProperty TreepieTopAlignedFlagProperty =
            DependencyProperty.Register("TreepieTopAlignedFlag", typeof (bool), typeof (TreepieUserControl));

        /// <summary>
        /// The type of the treepie shown by this control.
        /// </summary>
        public static readonly DependencyProperty TreepieTypeProperty =
            DependencyProperty.Register("TreepieType", typeof (TreepieTypeEnum), typeof (TreepieUserControl));

        #endregion

        #region Backing fields

        /// <summary>
        /// Whether or not the control has already been loaded.
        /// </summary>
        private bool itsHasLoadedFlag;

        /// <summary>
        /// The geomety of the arc we want to draw with our raw angles.
        /// </summary>
        private Path itsCurrentFilterPath;

        /// <summary>
        /// A dictionary of the raw angles and corresponding degree values.
        /// </summary>
        private Dictionary<int, double> itsInitialDraw;

        /// <summary>
        /// A dictionary of the raw angles and corresponding degree values.
        /// </summary>
        private Dictionary<int, double> itsAlternateFullRangeDraw;

        /// <summary>
        /// A logic guard for the Loaded event.
        /// </summary>
        private bool itsLoadedFlag;

        #endregion

        #region Backing Property Accessors

        /// <summary>
        /// The backing field for the air time invalid visibility flag.
        /// </summary>
        public bool AirTimeInvalidTextVisibilityFlag
        {
            // The registered name is AirTimeInvalidTextVisibilityFlag, matching this property;
            // bindings and styles use that name.
            get
            {
                // The metadata default is false, so the unboxing cast never meets null.
                return ((bool)(GetValue(AirTimeInvalidTextVisibilityProperty)));
            }
            set
            {
                // Going through SetValue lets bound elements react; setting a value equal to the
                // current one raises no change.
                SetValue(AirTimeInvalidTextVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Backing field for the ArcList.
        /// </summary>
        public List<Arc> ArcList
        {
            get
            {
                // Null until a list is supplied; the metadata default is null.
                return
                    ((List<Arc>)(GetValue(ArcListProperty)));
            }
            set
            {
                // Only replacing the list raises a property change; adding arcs to the same List
                // instance does not.
                SetValue(ArcListProperty, value);
            }
        }

        /// <summary>
        /// Backing field for the Arc we're using to display a sub-menu based on left-click selection of an Arc(i.e., double-dip)
        /// </summary>
        public Arc ArcSelected
        {
            // This wrapper's name differs from the registered name ArcSelectedByLeftClick;
            // bindings use the registered name and bypass this accessor.
            get
            {
                // A plain cast, so an empty selection returns null rather than throwing.
                return
                    ((Arc)(GetValue(ArcSelectedByLeftClickProperty)));
            }
            set
            {
                SetValue(ArcSelectedByLeftClickProperty, value);
            }
        }

        /// <summary>
        /// Backing field for the visibility flag of an arc (does it exist or not).
        /// </summary>
        public bool ArcVisibilityFlag
        {
            get
            {
                // Registered as ArcVisibilityFlag with default false, so an arc counts as absent
                // until set.
                return ((bool)(GetValue(ArcVisibilityProperty)));
            }
            set
            {
                SetValue(ArcVisibilityProperty, value);
            }
        }

        /// <summary>
        /// An accessor to determine whether or not this container is the one of the sweet home treepie.
        /// </summary>
        public bool AtHome
        {
            get
            {
                // Defaults to false, so a new control does not count as home until set.
                return (bool)(GetValue(AtHomeProperty));
            }
            set
            {
                SetValue(AtHomeProperty, value);
            }
        }

        /// <summary>
        /// Backing field for the ClearOldTreepiesFlag, which is set in the ViewModel and triggers internal
        /// logic to clear arcs based on receipt of new filter data. Eliminates non-cleared data from other left clicked arcs.
        /// </summary>
        public bool ClearOldTreepiesFlag
        {
            get
            {
                // Registered as ClearOldTreepiesFlag with default false.
                return (bool)(GetValue(ClearOldTreepiesProperty));
            }
            set
            {
                SetValue(ClearOldTreepiesProperty, value);
            }
        }

        /// <summary>
        /// Backing field for the highlighted Arc.
        /// </summary>
        public Arc HighlightedArc
        {
            // A plain CLR property, not a dependency property: it cannot be a binding target and
            // raises no change when set.
            get;
            set;
        }

        /// <summary>
        /// Does this treepie contain a drilled-down arc (aka is it relatively *big* currently?)...
        /// </summary>
        public bool IsBigTreepieFlag { get; set; }

        /// <summary>
        /// Accessor to backing field for whether or not the treepies (slices) should be visualized...
        /// </summary>
        public bool IsVisualizeTreepieFlag
        {
            get
            {
                // The only flag here that defaults to true, so slices are visualized unless turned
                // off.
                return (bool) (GetValue(IsVisualizeTreepieFlagProperty));
            }
            set
            {
                SetValue(IsVisualizeTreepieFlagProperty, value);
            }
        }

        /// <summary>
        /// The origin point (of the screen) for this container (after translation...)...
        /// </summary>
        public Point Origin
        {
            get
            {
                // Reads (0,0) until set, since no metadata is registered.
                return ((Point)(GetValue(OriginProperty)));
            }
            set
            {
                SetValue(OriginProperty, value);
            }
        }

        /// <summary>
        /// Backing field for the selected treepie, which determines which treepie to visualize based on selection of 
        /// radiobutton options, generic to a breadcrumb, rather than specific.
        /// </summary>
        public TreepieTypeEnum SelectedTreepie
        {
            get
            {
                // The metadata default is default(TreepieTypeEnum), the enum's zero value.
                return ((TreepieTypeEnum) (GetValue(SelectedTreepieProperty)));
            }
            set
            {
                SetValue(SelectedTreepieProperty, value);
            }
        }

        /// <summary>
        /// Is the splash text turned on for the treepies?
        /// </summary>
        public bool SplashTextVisibilityFlag
        {
            get
            {
                // Registered as SplashTextVisibilityFlag; defaults to false, so the splash text is
                // off until set.
                return
                    ((bool)(GetValue(SplashTextVisibilityProperty)));
            }
            set
            {
                SetValue(SplashTextVisibilityProperty, value);
            }
        }


        /// <summary>
        /// Text header font size here...
        /// </summary>
        public double TextHeaderFontSize { get; set; }

        /// <summary>
        /// Dependency to set random title name for pieChart.
        /// </summary>
        public string Title
        {
            get
            {
                // Null until set; no metadata default is given.
                return ((string) (GetValue(TitleProperty)));
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Backing for our torch transfered flag. Used to determine whether a new torch was given...
        /// </summary>
        public bool TorchTransfered
        {
            get
            {
                // Defaults to false through its metadata.
                return ((bool)(GetValue(TorchTransferedProperty)));
            }
            set
            {
                SetValue(TorchTransferedProperty, value);
            }
        }

        /// <summary>
        /// Accessor for our treepie's radius.
        /// </summary>
        public double TreepieRadius
        {
            get
            {
                // Reads 0 until set, since the registration has no metadata.
                return ((double)(GetValue(TreepieRadiusProperty)));
            }
            set
            {
                SetValue(TreepieRadiusProperty, value);
            }
        }

        /// <summary>
        /// Backing for whether or not the treepie is at the top of the canvas...
        /// </summary>
        public bool TreepieTopAlignedFlag
        {
            // Reads false until set; no metadata is registered.
            get { return ((bool) (GetValue(TreepieTopAlignedFlagProperty))); }
            set
            {
                SetValue(TreepieTopAlignedFlagProperty, value);
            }
        }

        /// <summary>
        /// Backing field for what treepie the user is seeing. This is locally tracked handle, and in the future
        /// may revert to just using the published views window.
        /// </summary>
        public TreepieTypeEnum TreepieType
        {
            get
            {
                // Reads the enum's zero value until set, the same value SelectedTreepie defaults
                // to.
                return ((TreepieTypeEnum)(GetValue(TreepieTypeProperty)));
            }
            set
            {
                SetValue(TreepieTypeProperty, value);
            }
        }

        #endregion

        #region MEF Components



        #endregion
 
        #region Constructors
        #endregion

        #region Event-handling methods

        #endregion
        #region Methods

        #endregion
    }
}
