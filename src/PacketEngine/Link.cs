/// <summary>One end of a SlotPair (the pair has no caller; this only lets it compile).</summary>
internal sealed class Link
{
}
