/*
 * Stores the selected date range and whether airtime is missing for the root-node summary.
 */
using PacketModel.Services;

namespace SharedVisualizationModule.ViewModel
{
    public partial class RootNodeViewModel
    {
        internal void Update(DateRange dateRange, bool airTimeIsInvalid)
        {
            ItsDateRange = itsDateRange = dateRange;
            ItsAirTimeIsInvalid = itsAirTimeIsInvalidFlag = airTimeIsInvalid;
        }
    }
}
