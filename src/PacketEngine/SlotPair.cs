/// <summary>
/// A mutable holder that pairs two Link values named Left and Right.
/// </summary>
internal sealed class SlotPair {
    internal Link Left;
    internal Link Right;
    public SlotPair() {
    }
}
