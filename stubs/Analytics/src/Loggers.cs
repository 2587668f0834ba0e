// Stand-in for the RalnoVan.Leanalytics and RalnoVan.UnilyticsLogger loggers, which send usage
// events to a remote analytics service. That service is not rebuilt: these record the events
// locally, in memory, and send nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace RalnoVan.Leanalytics.Interfaces
{
    public interface ILeanalyticsLogger
    {
        void Log(string eventName);
        IReadOnlyList<string> ItsEvents { get; }
    }
}

namespace RalnoVan.Leanalytics
{
    [Export(typeof(Interfaces.ILeanalyticsLogger))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LocalLeanalyticsLogger : Interfaces.ILeanalyticsLogger
    {
        private readonly List<string> _events = new List<string>();
        public void Log(string eventName) { lock (_events) _events.Add(eventName); }
        public IReadOnlyList<string> ItsEvents => _events;
    }
}

namespace RalnoVan.UnilyticsLogger.Interfaces
{
    public interface IUnilyticsLogger
    {
        void Log(string eventName);
        IReadOnlyList<string> ItsEvents { get; }
    }
}

namespace RalnoVan.UnilyticsLogger
{
    [Export(typeof(Interfaces.IUnilyticsLogger))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LocalUnilyticsLogger : Interfaces.IUnilyticsLogger
    {
        private readonly List<string> _events = new List<string>();
        public void Log(string eventName) { lock (_events) _events.Add(Cookie.AnonymousId.Value + " " + eventName); }
        public IReadOnlyList<string> ItsEvents => _events;
    }
}

namespace RalnoVan.UnilyticsLogger.Cookie
{
    /// <summary>The anonymous id events are recorded under (one per run; nothing identifies the user).</summary>
    public static class AnonymousId
    {
        public static readonly string Value = Guid.NewGuid().ToString("N");
    }
}

namespace RalnoVan.UnilyticsLogger.SegmentPacket.Constants
{
    /// <summary>Names of the recorded events.</summary>
    public static class SegmentEvents
    {
        public const string TreepieTypeChanged = "Treepie Type Changed";
        public const string ActiveSelectionChanged = "Active Selection Changed";
    }
}
