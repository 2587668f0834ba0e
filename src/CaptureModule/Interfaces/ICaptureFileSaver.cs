namespace CaptureModule.Interfaces
{
    /// <summary>Names the file a capture is written to.</summary>
    public interface ICaptureFileSaver
    {
        /// <summary>
        /// Returns the full path that the capture handler opens its dump file at.
        /// </summary>
        string GetCaptureFileName();
    }
}
