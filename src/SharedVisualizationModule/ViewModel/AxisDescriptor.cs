/*
 * Describes one axis: its list of label elements, label placement, tick-mark choice, unit string,
 * and both a scalar and a time range descriptor.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;

namespace SharedVisualizationModule.ViewModel
{
    public class AxisDescriptor
    {
        /// <summary>
        /// Static, so one lock object is shared by every AxisDescriptor; code locking on it
        /// serializes access to all their lists, not just one.
        /// </summary>
        public static object ItsAxisDescriptorListLock;
        private List<AxisDescriptorElement> itsAxisDescriptorList;
        private AxisLabelPlacementEnumeration itsLabelPlacment;
        private ScalarDescriptor itsScalarDescriptor;
        private AxisTickMarkEnumeration itsTickMarkControl;
        private TimeDescriptor itsTimeDescriptor;
        private string itsUnitString;

        #region Properties

        public List<AxisDescriptorElement> ItsAxisDescriptorList { get; set; }

        public AxisLabelPlacementEnumeration ItsLabelPlacment { get; set; }

        public ScalarDescriptor ItsScalarDescriptor { get; set; }

        public AxisTickMarkEnumeration ItsTickMarkControl { get; set; }

        public TimeDescriptor ItsTimeDescriptor { get; set; }

        public string ItsUnitString { get; set; }

        #endregion
    }
}
