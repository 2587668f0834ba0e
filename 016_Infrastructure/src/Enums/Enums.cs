namespace Infrastructure.Enums
{
    /// <summary>The workflow a tab belongs to.</summary>
    public enum WorkflowItemsEnum
    {
        CAPTURE,
        Advanced,
    }
}
