using System;
using Microsoft.FSharp.Core;

namespace PacketData.Model.Exceptions
{
    /// <summary>The file is neither pcap nor pcap-ng, or its blocks are malformed.</summary>
    [Serializable]
    public class UnsupportedFileTypeException : Exception
    {
        /// <summary>
        /// A null option, which is F# None, becomes a null InnerException. The same applies to
        /// every exception in this file.
        /// </summary>
        public UnsupportedFileTypeException(string message, FSharpOption<Exception> inner)
            : base(message, inner?.Value) { }
    }

    /// <summary>The container format has no parser.</summary>
    [Serializable]
    public class UnsupportedPacketSourceTypeException : Exception
    {
        public UnsupportedPacketSourceTypeException(string message, FSharpOption<Exception> inner)
            : base(message, inner?.Value) { }
    }

    /// <summary>The link type is not raw 802.11, radiotap or PPI.</summary>
    [Serializable]
    public class UnsupportedPacketLinkTypeException : Exception
    {
        public UnsupportedPacketLinkTypeException(string message, FSharpOption<Exception> inner)
            : base(message, inner?.Value) { }
    }

    /// <summary>An 802.11 frame could not be parsed.</summary>
    [Serializable]
    public class Parse80211Exception : Exception
    {
        public Parse80211Exception(string message, FSharpOption<Exception> inner)
            : base(message, inner?.Value) { }
    }
}
