/*
 * Gives each capture a path in a folder under the user's Documents, creating the folder on demand
 * and naming the file after the local start time to the second.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;

namespace CaptureModule.Services
{
    /// <summary>Captures go to Documents\RalnoVan Captures, named by the time they start.</summary>
    [Export(typeof(Interfaces.ICaptureFileSaver))]
    public class CaptureFileSaver : Interfaces.ICaptureFileSaver
    {
        public string GetCaptureFileName()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "RalnoVan Captures");
            // CreateDirectory does nothing when the folder already exists, so calling this for
            // every capture is fine.
            Directory.CreateDirectory(folder);
            // The name has one-second resolution, so two captures started within the same second
            // get the same path.
            return Path.Combine(folder, $"capture_{DateTime.Now:yyyyMMdd_HHmmss}.pcap");
        }
    }
}
