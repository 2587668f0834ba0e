/*
 * Turns data from an IRetriever into deduplicated WiFiAccessPoint lists and packet descriptor
 * lists while a background polling loop reports progress. Each build method sets its monitor flag
 * and starts a loop on the shared operation token. The loop divides static counters kept by
 * AccessPointConverter or PacketDescriptorBuilder and reports the ratio. The build's retrieval
 * steps run synchronously, and it then clears the flag so the loop's while condition fails. Packet
 * collection resets those counters, sets the denominator to the packet count and builds one
 * descriptor per packet in parallel. Cancellation yields an empty list; other failures clear the
 * flag and rethrow.
 */
using Infrastructure;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Interfaces;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using PacketData.Postprocessor;
using PacketEngine;
using PacketEngine.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PacketData.Postprocessor
{
    /// <summary>
    /// The outer, and usually top, level wrapper for PacketData's 
    /// post processing functionality. 
    /// </summary>
    [Serializable, CompilationMapping(SourceConstructFlags.ObjectType)]
    public partial class Postprocessor
    {
        /// <summary>
        /// Source of BSSIDs and indexed packets for both build methods; Close disposes it, so
        /// builds must run before Close.
        /// </summary>
        internal IRetriever retriever;
        /// <summary>
        /// Its ItsActiveFlag is cleared when packet collection ends, or when it fails with anything
        /// other than cancellation.
        /// </summary>
        internal IProgressNotifier progressNotifier;
        /// <summary>
        /// Upper bounds assigned in turn to progress.maximum during packet collection; each phase's
        /// minimum is the previous phase's maximum.
        /// </summary>
        internal int PACKET_COLLECTION_PROGRESS_MAX;
        internal int PACKET_UNRESOLVED_PROGRESS_MAX;
        internal int PACKET_TO_LIST_PROGRESS_MAX;
        /// <summary>
        /// While true, the matching monitor loop keeps polling; clearing it makes the loop's while
        /// condition fail on its next check, ending the loop within one poll interval.
        /// </summary>
        internal bool monitorBssidFlag;
        internal bool monitorPacketsFlag;
        /// <summary>
        /// Receives ratios from the monitor loops and a final value of 1 when a build completes.
        /// </summary>
        internal ProgressHandler progress;
        /// <summary>
        /// Passed to the monitor loops and to every synchronous run, so one cancellation cancels
        /// both the background loop and the work it reports on.
        /// </summary>
        internal CancellationToken operationToken;
        /// <summary>
        /// Read as each step starts, so set it before calling BuildBssidCollectionAsync or
        /// BuildPacketCollectionAsync.
        /// </summary>
        public CancellationToken CancelToken
        {
            get { return this.operationToken; }
            set { this.operationToken = value; }
        }

        /// <summary>
        /// Starts the BSSID progress loop on the thread pool without waiting; the flag is set first
        /// because the loop checks it before its first report and would exit at once if it were
        /// still false.
        /// </summary>
        public void MonitorBssidProgressAsync()
        {
            this.monitorBssidFlag = true;
            FSharpAsync.Start(MonitorWorkflows.StartBssidMonitor(this, null), FSharpOption<CancellationToken>.Some(this.operationToken));
        }


        /// <summary>
        /// Same pattern as the BSSID monitor, but the packet loop polls PacketDescriptorBuilder's
        /// counters every 10 ms.
        /// </summary>
        public void MonitorPacketProgressAsync()
        {
            this.monitorPacketsFlag = true;
            FSharpAsync.Start(MonitorWorkflows.StartPacketMonitor(this, null), FSharpOption<CancellationToken>.Some(this.operationToken));
        }

        /// <summary>
        /// Despite the name, this runs synchronously: it blocks until BSSIDs are retrieved,
        /// converted and deduplicated by MAC address, while the monitor reports progress in the
        /// background.
        /// </summary>
        public List<WiFiAccessPoint> BuildBssidCollectionAsync()
        {
            var thisPP = this;
            thisPP.MonitorBssidProgressAsync();

            FSharpList<WiFiAccessPoint> bssids;

            try
            {
                // Blocks the caller; a cancelled token surfaces here as
                // OperationCanceledException, which the catch below handles.
                List<Bssid> retrievedBssids = FSharpAsync.RunSynchronously<List<Bssid>>(RetrievalWorkflows.GetBssidsAsync(this.retriever), null, FSharpOption<CancellationToken>.Some(this.operationToken));
                FSharpList<Bssid> list = SeqModule.ToList<Bssid>(retrievedBssids);

                FSharpList<WiFiAccessPoint> wAccessPoints = FSharpAsync.RunSynchronously<FSharpList<WiFiAccessPoint>>(AccessPointConverter.ToAccessPointsAsync(list), null, FSharpOption<CancellationToken>.Some(this.operationToken));
                // DistinctBy keeps the first access point for each MAC address key, compared by
                // the key's own equality, and drops later ones; for example, three points where
                // the first and third share a MAC leave two.
                bssids = SeqModule.ToList<WiFiAccessPoint>(
                    SeqModule.DistinctBy<WiFiAccessPoint, IMacAddress>(new MonitorWorkflows.MacAddressSelector(), wAccessPoints));
            }
            catch (Exception exception)
            {
                // A thrown object that is not an Exception arrives as RuntimeWrappedException;
                // unwrapping it lets the cancellation test see the real object.
                Exception exception1 = exception is RuntimeWrappedException ?
                    (Exception)((RuntimeWrappedException)exception).WrappedException : exception;
                Exception exception2 = exception1;

                // Cancellation is not treated as an error here: the result becomes empty and flow
                // continues to the flag reset and final report below.
                if (exception2 is OperationCanceledException)
                {
                    bssids = FSharpList<WiFiAccessPoint>.Empty;
                }
                else
                {
                    // Cleared before rethrowing so the monitor loop stops; the bare throw rethrows
                    // the original caught exception, not the unwrapped one.
                    this.monitorBssidFlag = false;
                    throw;
                }
            }

            // Reached after success or cancellation; clears the flag so the monitor loop stops,
            // then reports 1.
            this.monitorBssidFlag = false;
            this.progress.Report(1d);
            // Copies the F# list into a new mutable List for callers.
            return new List<WiFiAccessPoint>(bssids);
        }
        /// <summary>
        /// Make collection of ManagedPacketsDescriptor objects
        /// progress bar keeps track of operations, how far they are.
        /// </summary>
        public List<Infrastructure.Models.ManagedPacketDescriptor> BuildPacketCollectionAsync()
        {
            List<Infrastructure.Models.ManagedPacketDescriptor> descriptors;

            try
            {
                this.MonitorPacketProgressAsync();

                // Each phase moves the progress window: the old maximum becomes the new minimum
                // and the next limit becomes the maximum. With limits of 40, 80 and 100 and a
                // starting maximum of 0, the windows would be 0–40, 40–80 and 80–100.
                this.progress.minimum = this.progress.maximum;
                this.progress.maximum = this.PACKET_COLLECTION_PROGRESS_MAX;


                // Runs synchronously on the operation token; it resets the counters that the
                // packet monitor divides, then builds the descriptors in parallel.
                FSharpList<Infrastructure.Models.ManagedPacketDescriptor> packetDescriptors = 
                    RetrievalWorkflows.CollectPacketDescriptors(this.retriever, this.operationToken);

                this.progress.minimum = this.progress.maximum;
                this.progress.maximum = this.PACKET_UNRESOLVED_PROGRESS_MAX;


                // Yields no value; packetDescriptors is passed on afterwards as the same list.
                FSharpAsync.RunSynchronously<Unit>(PacketDescriptorBuilder.ApplyAddressFiltersAsync(packetDescriptors), null, FSharpOption<CancellationToken>.Some(this.operationToken));

                this.progress.minimum = this.progress.maximum;
                this.progress.maximum = this.PACKET_TO_LIST_PROGRESS_MAX;

                // Copies the descriptors into a mutable List; the PACKET_TO_LIST window was set
                // just before this copy.
                List<Infrastructure.Models.ManagedPacketDescriptor> descriptors1 = new List<Infrastructure.Models.ManagedPacketDescriptor>(packetDescriptors);

                // On this path both flags are cleared here. The catch clears them for other
                // failures, while on cancellation the monitor, started with the same token, is
                // stopped by that token instead.
                this.monitorPacketsFlag = false;
                this.progressNotifier.ItsActiveFlag = false;

                this.progress.Report(1d);

                descriptors = descriptors1;
            }
            catch (Exception exception)
            {
                Exception exception2 = exception is RuntimeWrappedException ?
                    (Exception)((RuntimeWrappedException)exception).WrappedException : exception;
                Exception exception3 = exception2;

                if (!(exception3 is OperationCanceledException))
                {
                    this.monitorPacketsFlag = false;
                    this.progressNotifier.ItsActiveFlag = false;
                }

                // OutOfMemoryException is rethrown as the unwrapped object rather than through the
                // bare throw below.
                if (exception3 is OutOfMemoryException)
                {
                    OutOfMemoryException outOfMemoryException1 = exception3 as OutOfMemoryException;
                    throw outOfMemoryException1;
                }

                // Cancellation gives an empty list and no final progress report, unlike the BSSID
                // build.
                if (exception3 is OperationCanceledException)
                {
                    descriptors = new List<Infrastructure.Models.ManagedPacketDescriptor>();
                }
                else
                {
                    throw;
                }
            }

            return descriptors;
        }


        /// <summary>
        /// Both build methods read this.retriever, so call Close only after them.
        /// </summary>
        public void Close()
        {
            this.retriever.Dispose();
        }
    }
}

/// <summary>
/// Polling loops built as chains of async closures: a While whose condition reads a flag on the
/// Postprocessor and whose body reports a ratio and then sleeps.
/// </summary>
internal static class MonitorWorkflows
{
    internal static FSharpAsync<Unit> StartBssidMonitor(Postprocessor @this, Unit unitVar)
    {
        // Delay defers building the loop until the async is started, so nothing is read when it is
        // created.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new BssidMonitorLoop { @this = @this });
    }

    internal static FSharpAsync<Unit> StartPacketMonitor(Postprocessor @this, Unit unitVar)
    {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new PacketMonitorLoop { @this = @this });
    }

    [Serializable]
    internal class BssidMonitorCondition : FSharpFunc<Unit, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Postprocessor @this;

        /// <summary>
        /// Evaluated before every iteration, including the first.
        /// </summary>
        public override bool Invoke(Unit unitVar)
        {
            bool monitorBssidFlag = this.@this.monitorBssidFlag;
            bool item = true;

            return monitorBssidFlag == item;
        }
    }

    [Serializable]
    internal class BssidCompletedStep : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        internal BssidCompletedStep()
        {
        }

        public override FSharpAsync<Unit> Invoke(Unit _arg1)
        {
            // Ends one iteration after the sleep with a unit result.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Unit>(null);
        }
    }

    [Serializable]
    internal class BssidPollDelay : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        internal BssidPollDelay()
        {
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            // Pauses 50 ms between BSSID progress reports.
            FSharpAsync<Unit> sleep = FSharpAsync.Sleep(50);

            return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Unit, Unit>(sleep, new BssidCompletedStep());
        }
    }

    [Serializable]
    internal class BssidProgressStep : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Postprocessor @this;

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            // Both values come from AccessPointConverter; the cast makes this a floating division,
            // so 3 of 12 gives 0.25. A zero denominator gives NaN for 0/0 and infinity otherwise,
            // and neither is reported.
            double bssidPercentProgress = (double)AccessPointConverter.AccessPointCount / AccessPointConverter.LastBssidCount;
            FSharpAsyncBuilder asyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;

            FSharpAsync<Unit> uAsync;

            if (!double.IsNaN(bssidPercentProgress) && !double.IsInfinity(bssidPercentProgress))
            {
                this.@this.progress.Report(bssidPercentProgress);
                uAsync = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
            else
            {
                uAsync = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }

            // Combine runs the report step, then the delayed sleep, forming one loop body.
            return asyncBuilder.Combine<Unit>(uAsync, ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new BssidPollDelay()));
        }
    }

    [Serializable]
    internal class BssidMonitorLoop : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Postprocessor @this;

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            // Loops until monitorBssidFlag is false or the token passed to FSharpAsync.Start is
            // cancelled.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.While(
                new BssidMonitorCondition { @this = this.@this },
                ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new BssidProgressStep { @this = this.@this }));
        }
    }

    [Serializable]
    internal class PacketMonitorCondition : FSharpFunc<Unit, bool>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Postprocessor @this;

        public override bool Invoke(Unit unitVar)
        {
            bool monitorPacketsFlag = this.@this.monitorPacketsFlag;
            bool monitorPacketFlag = true;

            return monitorPacketsFlag == monitorPacketFlag;
        }
    }

    [Serializable]
    internal class PacketCompletedStep : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        internal PacketCompletedStep()
        {
        }

        public override FSharpAsync<Unit> Invoke(Unit _arg2)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Unit>(null);
        }
    }

    [Serializable]
    internal class PacketPollDelay : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        internal PacketPollDelay()
        {
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            FSharpAsync<Unit> sleep = FSharpAsync.Sleep(10);

            return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Unit, Unit>(sleep, new PacketCompletedStep());
        }
    }

    [Serializable]
    internal class PacketProgressStep : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Postprocessor @this;

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            // Cast to double for floating division, so 250 processed of 1000 packets reports 0.25;
            // ProcessingPhase is the packet count set in CollectPacketDescriptors. Only NaN, from
            // 0/0, is filtered here.
            double packetPercentProgress = (double)PacketDescriptorBuilder.ProcessedCount / PacketDescriptorBuilder.ProcessingPhase;
            FSharpAsyncBuilder asyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            FSharpAsync<Unit> uAsync;

            if (!double.IsNaN(packetPercentProgress))
            {
                this.@this.progress.Report(packetPercentProgress);
                uAsync = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
            else
            {
                uAsync = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }

            return asyncBuilder.Combine<Unit>(uAsync, ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new PacketPollDelay()));
        }
    }

    [Serializable]
    internal class PacketMonitorLoop : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Postprocessor @this;

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            // Loops until monitorPacketsFlag is false or the start token is cancelled.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.While(
                new PacketMonitorCondition { @this = this.@this },
                ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new PacketProgressStep { @this = this.@this }));
        }
    }

    [Serializable]
    internal class MacAddressSelector : FSharpFunc<WiFiAccessPoint, IMacAddress>
    {
        internal MacAddressSelector()
        {
        }

        public override IMacAddress Invoke(WiFiAccessPoint ap)
        {
            // Supplies the key used by DistinctBy in BuildBssidCollectionAsync.
            return ap.ItsMacAddress;
        }
    }
}

[CompilationMapping(SourceConstructFlags.Module)]
internal static class RetrievalWorkflows
{
    internal static List<Bssid> GetBssids(IRetriever retriever)
    {
        // Calls the retriever directly, with no async wrapper.
        return retriever.GetBssidCollection();
    }

    internal static FSharpAsync<List<Bssid>> GetBssidsAsync(IRetriever retriever)
    {
        // Delay makes the retriever call happen when the async runs, not when it is created.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<List<Bssid>>(new BssidCollectionStep(retriever));
    }

    internal static Task<List<Bssid>> GetBssidsTask(IRetriever retriever)
    {
        FSharpAsync<List<Bssid>> computation = GetBssidsAsync(retriever);
        // Starts on the thread pool with no cancellation token, so the task cannot be cancelled
        // through one.
        return FSharpAsync.StartAsTask<List<Bssid>>(computation, null, null);
    }

    internal static FSharpList<Infrastructure.Models.ManagedPacketDescriptor> CollectPacketDescriptors(
        IRetriever retriever, CancellationToken operationToken = default(CancellationToken))
    {
        // Resets the processed count for this run; the monitor divides it by ProcessingPhase,
        // which is set below to the packet total.
        PacketDescriptorBuilder.ProcessedCount = 0;
        PacketDescriptorMapper mapper = new PacketDescriptorMapper();

        List<OutPacket> indexedPackets = retriever.GetAllPacketsIndexed();
        FSharpList<OutPacket> packets = SeqModule.ToList<OutPacket>(indexedPackets);

        // For example, 1000 packets make 1000 the denominator for packet progress.
        PacketDescriptorBuilder.ProcessingPhase = packets.Length;

        // Static state: the whole packet list is exposed to PacketDescriptorBuilder before any
        // descriptor is built.
        PacketDescriptorBuilder.PacketList = packets;

        // Creates one deferred descriptor build per packet through PacketDescriptorMapper.
        FSharpList<FSharpAsync<Infrastructure.Models.ManagedPacketDescriptor>> folder = ListModule.Map<OutPacket, FSharpAsync<Infrastructure.Models.ManagedPacketDescriptor>>(mapper, packets);

        // Parallel returns results in the same order as the input list, so descriptors line up
        // with their packets.
        FSharpAsync<Infrastructure.Models.ManagedPacketDescriptor[]> computation = FSharpAsync.Parallel<Infrastructure.Models.ManagedPacketDescriptor>(folder);


        // Blocks until every build finishes; cancellation or a failure in any one build ends the
        // whole run with an exception.
        Infrastructure.Models.ManagedPacketDescriptor[] descriptorArray = FSharpAsync.RunSynchronously<Infrastructure.Models.ManagedPacketDescriptor[]>(computation, null, FSharpOption<CancellationToken>.Some(operationToken));
        return SeqModule.ToList<Infrastructure.Models.ManagedPacketDescriptor>(descriptorArray);
    }

    internal static FSharpAsync<FSharpList<Infrastructure.Models.ManagedPacketDescriptor>> CollectPacketDescriptorsAsync(
        IRetriever retriever)
    {
        // Delays the whole collection until the async runs.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpList<Infrastructure.Models.ManagedPacketDescriptor>>(new PacketListStep(retriever));
    }

    internal static Task<FSharpList<Infrastructure.Models.ManagedPacketDescriptor>> CollectPacketDescriptorsTask(
        IRetriever retriever)
    {
        FSharpAsync<FSharpList<Infrastructure.Models.ManagedPacketDescriptor>> computation = CollectPacketDescriptorsAsync(retriever);
        // Runs without a token, and CollectPacketDescriptors then uses the default token, so this
        // path cannot be cancelled.
        return FSharpAsync.StartAsTask<FSharpList<Infrastructure.Models.ManagedPacketDescriptor>>(computation, null, null);
    }

    [Serializable]
    internal class BssidCollectionStep : FSharpFunc<Unit, FSharpAsync<List<Bssid>>>
    {
        public IRetriever retriever;

        internal BssidCollectionStep(IRetriever retriever)
        {
            this.retriever = retriever;
        }

        public override FSharpAsync<List<Bssid>> Invoke(Unit unitVar)
        {
            // The retriever is called inside Invoke, when the delayed async starts; Return only
            // wraps the finished list.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<List<Bssid>>(this.retriever.GetBssidCollection());
        }
    }

    [Serializable]
    internal class PacketDescriptorMapper : FSharpFunc<OutPacket, FSharpAsync<Infrastructure.Models.ManagedPacketDescriptor>>
    {
        internal PacketDescriptorMapper()
        {
        }

        public override FSharpAsync<Infrastructure.Models.ManagedPacketDescriptor> Invoke(OutPacket packet)
        {
            // Used by ListModule.Map to turn each packet into its descriptor build.
            return PacketDescriptorBuilder.BuildDescriptorAsync(packet);
        }
    }

    [Serializable]
    internal class PacketListStep : FSharpFunc<Unit, FSharpAsync<FSharpList<Infrastructure.Models.ManagedPacketDescriptor>>>
    {
        public IRetriever retriever;

        internal PacketListStep(IRetriever retriever)
        {
            this.retriever = retriever;
        }

        public override FSharpAsync<FSharpList<Infrastructure.Models.ManagedPacketDescriptor>> Invoke(Unit unitVar)
        {
            // Calls the synchronous collector with the default token, blocking whichever thread
            // runs this async.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<FSharpList<Infrastructure.Models.ManagedPacketDescriptor>>(CollectPacketDescriptors(this.retriever));
        }
    }
}
