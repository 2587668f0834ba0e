namespace Infrastructure.Enums
{
    /// <summary>The workflow a tab belongs to.</summary>
    public enum WorkflowItemsEnum
    {
        CAPTURE,
        Advanced,
    }
}

namespace Infrastructure.Enums
{
    /// <summary>What the treepie and the time chart measure.</summary>
    public enum TreepieTypeEnum
    {
        /// <summary>
        /// Values start at 0 in this order, so reordering changes each member's number.
        /// </summary>
        PacketsPerSecond,
        BytesPerSecond,
        PercentUtilization,
    }
}
