using System.Collections.Generic;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Services;
using Microsoft.Practices.Prism.ViewModel;
using Infrastructure.Enums;
using System.Windows;


namespace SharedVisualizationModule.ViewModel
{
    public partial class TreepieBaseViewModel : NotificationObject
    {
        #region Backing fields

        /// <summary>
        /// Used to determine whether we should show the "Too many packets to visualize..." message.
        /// </summary>
        private bool itsAirTimeInvalidTextVisibilityFlag;
        /// <summary>
        /// List of subarcs available for use in a particular treepie. Exists to avoid making
        /// a new arc list with the same ssids multiple times for different treepie types
        /// in same treepie container(aka bssids). 
        /// </summary>
        private List<Arc> itsArcList;
        /// <summary>
        /// The header text displayed in the treepie breadcrumb.
        /// </summary>
        private string itsTitle;
        /// <summary>
        /// This treepie's type.
        /// </summary>
        private TreepieTypeEnum itsTreepieType;
        /// <summary>
        /// The 'origin' point for the treepie, where the parent of the treepie container is.
        /// </summary>
        private Point itsOrigin;

        #endregion

        #region Backing Property Accessors

        /// <summary>
        /// Set by TreepieViewModel.Show for PercentUtilization treepies whose node has no positive
        /// air time.
        /// </summary>
        public bool ItsAirTimeInvalidTextVisibilityFlag
        {
            get
            {
                return itsAirTimeInvalidTextVisibilityFlag;
            }
            set
            {
                itsAirTimeInvalidTextVisibilityFlag = value;
                RaisePropertyChanged("ItsAirTimeInvalidTextVisibilityFlag");
            }
        }

        /// <summary>
        /// The setter always notifies, but changes inside the list do not, so assign a new list to
        /// update the view. ItsNode comes from the first arc, so an empty or null list gives a null
        /// node.
        /// </summary>
        public List<Arc> ItsArcList
        {
            get
            {
                return itsArcList;
            }
            set
            {
                itsArcList = value;
                RaisePropertyChanged("ItsArcList");
            }
        }

        public Point ItsOrigin
        {
            get
            {
                return itsOrigin;
            }
            set
            {
                itsOrigin = value;
                RaisePropertyChanged("ItsOrigin");
            }
        }

        /// <summary>
        /// Show sets it to the node's name.
        /// </summary>
        public string ItsTitle
        {
            get
            {
                return itsTitle;
            }
            set
            {
                itsTitle = value;
                RaisePropertyChanged("ItsTitle");
            }
        }

        /// <summary>
        /// Like the other setters here, it notifies even when the value is unchanged.
        /// </summary>
        public TreepieTypeEnum ItsTreepieType
        {
            get
            {
                return itsTreepieType;
            }
            set
            {
                itsTreepieType = value;
                RaisePropertyChanged("ItsTreepieType");
            }
        }

        #endregion
    }
}
