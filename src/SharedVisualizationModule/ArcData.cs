/*
 * Mutable holder of per-arc traffic figures: every property is a plain get/set pair over a private
 * field, with no validation, copying or change notification, so readers see exactly what was last
 * written.
 */
using System.Collections.Generic;

namespace SharedVisualizationModule
{
    public class ArcData
    {
        /// <summary>
        /// Reference type, so it stays null until a list is assigned; the getter hands out the same
        /// list, and changes made through it are seen by every holder.
        /// </summary>
        private List<float> itsChannels;
        private double itsAggregateDataRate;
        private double itsBytes;
        /// <summary>
        /// Unsigned, so a negative channel cannot be stored; an unchecked cast from a negative int
        /// wraps to a large value.
        /// </summary>
        private uint itsChannel;
        private int itsChildrenCount;
        private int itsGrandChildrenCount;
        private bool itsHasParentFlag;
        private double itsMinimumDataRate;
        private double itsPacketCount;
        private float itsRetryRate;
        private double itsTime;

        #region Properties

        public double ItsAggregateDataRate
        {
            get { return itsAggregateDataRate; }
            set { itsAggregateDataRate = value; }
        }

        public double ItsBytes
        {
            get { return itsBytes; }
            set { itsBytes = value; }
        }

        public uint ItsChannel
        {
            get { return itsChannel; }
            set { itsChannel = value; }
        }

        public List<float> ItsChannels
        {
            get { return itsChannels; }
            set { itsChannels = value; }
        }

        public int ItsChildrenCount
        {
            get { return itsChildrenCount; }
            set { itsChildrenCount = value; }
        }

        public int ItsGrandChildrenCount
        {
            get { return itsGrandChildrenCount; }
            set { itsGrandChildrenCount = value; }
        }

        public bool ItsHasParentFlag
        {
            get { return itsHasParentFlag; }
            set { itsHasParentFlag = value; }
        }

        public double ItsMinimumDataRate
        {
            get { return itsMinimumDataRate; }
            set { itsMinimumDataRate = value; }
        }

        /// <summary>
        /// Held as a double rather than an integer, so fractional counts are kept as given.
        /// </summary>
        public double ItsPacketCount
        {
            get { return itsPacketCount; }
            set { itsPacketCount = value; }
        }

        public float ItsRetryRate
        {
            get { return itsRetryRate; }
            set { itsRetryRate = value; }
        }

        public double ItsTime
        {
            get { return itsTime; }
            set { itsTime = value; }
        }

        #endregion
    }
}
