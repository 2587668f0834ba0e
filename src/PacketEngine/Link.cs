/// <summary>One end of a SlotPair.</summary>
internal sealed class Link
{
}
