using System.Collections.Generic;
using RalnoVan.Capture;
using System.Threading.Tasks;

namespace CaptureModule.Interfaces
{
    /// <summary>
    /// Manages Capture hardware, driver, SDK, etc. This model is used with our Airpcap device and driver but could be extended
    /// for other devices or SDKs.
    /// </summary>
    public interface ICaptureHandler
    {
        /// <summary>
        /// Gets or sets the index of the itsSelectedAdapter to use for capture.
        /// </summary>
        /// <value>The SelectedAdapter.</value>
        int ItsSelectedAdapter { get; set; }

        /// <summary>
        /// Gets the current capture file name.
        /// </summary>
        /// <value>The name of the cap.</value>
        string ItsCaptureFileName { get; }

        /// <summary>
        /// Gets whether capture is in process.
        /// </summary>
        /// <returns><c>true</c>, if capture is in process., <c>false</c> otherwise.</returns>
        bool ItsCaptureActiveFlag { get; }

        /// <summary>
        /// Returns count of bad packets.
        /// </summary>
        /// <value>The bad packet count.</value>
        int ItsBadPacketCount { get; }

        /// <summary>
        /// Returns the number of packets currently captured.
        /// </summary>
        /// <value>The num packets captured.</value>
        int ItsCapturedPacketCount { get; }

        /// <summary>
        /// Gets a list of available adapters.
        /// </summary>
        /// <value>The adapter list.</value>
        List<AirpcapDevice> ItsAdapterList {get;}

        /// <summary>
        /// Open Specified Adapter in Promiscuous mode
        /// </summary>
        /// <returns>TrueIfSuccessful.</returns>
        /// <param name="filename">capture filename</param>
        Task<bool> StartCaptureAsync(string filename);

        /// <summary>
        /// Stops the capture.
        /// </summary>
        void StopCapture();

        /// <summary>
        /// Cleanup Any resources used in capture
        /// </summary>
        void Cleanup();
    }
}
