/*
 * Time span of an axis; ItsRange is Max minus Min on each read, so 10:00 to 10:05 gives five
 * minutes.
 */
using System;

namespace SharedVisualizationModule.ViewModel
{
    public class TimeDescriptor
    {
        DateTime itsMaxValue;
        DateTime itsMinValue;

        #region Properties

        public DateTime ItsMaxValue { get; set; }

        public DateTime ItsMinValue { get; set; }

        public TimeSpan ItsRange => ItsMaxValue - ItsMinValue;

        #endregion
    }
}
