using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;

namespace PacketModel
{
    public partial class Range
    {
        /// <summary>A range in seconds from the start of the capture.</summary>
        public Range(double startValue, double endValue)
        {
            ItsStartValue = startValue;
            ItsEndValue = Math.Max(startValue, endValue);
        }

        public bool Contains(double value) => value >= ItsStartValue - Sanity && value <= ItsEndValue + Sanity;
    }

    /// <summary>The tree has been built from the working packets.</summary>
    public class TreeBuildCompletedEvent : PubSubEvent<TreeBuildCompletedEventArgs>
    {
    }

    /// <summary>The access-point aliases changed (payload: BSSID → alias).</summary>
    public class ApAliasesChangedEvent : PubSubEvent<Dictionary<ulong, string>>
    {
    }

    public partial class FsharpProgressNotifier
    {
        public FsharpProgressNotifier(ProgressNotifier progressNotifier)
        {
            itsProgressNotifier = progressNotifier;
            ItsName = progressNotifier.ItsName;
            ItsPriority = progressNotifier.ItsPriority;
        }

        public void Report(float value) => itsProgressNotifier.Report(value);
    }

    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PacketFriendlyNameLookup
    {
        public PacketFriendlyNameLookup()
        {
            _friendlyNames = new Dictionary<ulong, string>();
        }

        internal PacketFriendlyNameLookup(VendorGenerator vendorGenerator) : this()
        {
            _vendorGenerator = vendorGenerator;
        }

        /// <summary>"Vendor_XX:XX:XX" (the vendor and the last three octets), or the address when the vendor is unknown.</summary>
        public string GetFriendlyName(IMacAddress macAddress)
        {
            if (macAddress == null)
                return string.Empty;
            lock (_friendlyNames)
            {
                if (_friendlyNames.TryGetValue(macAddress.ItsUlongValue, out string name))
                    return name;
                string text = macAddress.ToString();
                string vendor = _vendorGenerator?.GetVendor(macAddress) ?? VendorGenerator.UnknownVendor;
                name = vendor == VendorGenerator.UnknownVendor ? text : vendor.Split(' ', ',')[0] + "_" + text.Substring(9);
                _friendlyNames[macAddress.ItsUlongValue] = name;
                return name;
            }
        }
    }

    public static partial class NodeComparatorFactory
    {
        public static IComparer<Node> Create(ChildSortDirectionEnum direction)
        {
            switch (direction)
            {
                case ChildSortDirectionEnum.MacAscending: return new AscendingComparator<ulong>(n => n.ItsMacAddressLongValue);
                case ChildSortDirectionEnum.MacDescending: return new DescendingComparator<ulong>(n => n.ItsMacAddressLongValue);
                case ChildSortDirectionEnum.ApAliasAscending: return new AscendingComparator<string>(n => n.ItsApAlias ?? string.Empty);
                case ChildSortDirectionEnum.ApAliasDescending: return new DescendingComparator<string>(n => n.ItsApAlias ?? string.Empty);
                case ChildSortDirectionEnum.SsidAscending: return new AscendingComparator<string>(n => n.ItsSsid ?? string.Empty);
                case ChildSortDirectionEnum.SsidDescending: return new DescendingComparator<string>(n => n.ItsSsid ?? string.Empty);
                case ChildSortDirectionEnum.TimeAscending: return new AscendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.PercentUtilization]);
                case ChildSortDirectionEnum.TimeDescending: return new DescendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.PercentUtilization]);
                case ChildSortDirectionEnum.ByteCountAscending: return new AscendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.BytesPerSecond]);
                case ChildSortDirectionEnum.ByteCountDescending: return new DescendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.BytesPerSecond]);
                case ChildSortDirectionEnum.NameAscending: return new AscendingComparator<string>(n => n.ItsName ?? string.Empty);
                case ChildSortDirectionEnum.NameDescending: return new DescendingComparator<string>(n => n.ItsName ?? string.Empty);
                case ChildSortDirectionEnum.ChildrenCountAscending: return new AscendingComparator<int>(n => n.ItsChildrenCount);
                case ChildSortDirectionEnum.ChildrenCountDescending: return new DescendingComparator<int>(n => n.ItsChildrenCount);
                case ChildSortDirectionEnum.DataRateAscending: return new AscendingComparator<double>(n => n.ItsAggregateDataRate);
                case ChildSortDirectionEnum.DataRateDescending: return new DescendingComparator<double>(n => n.ItsAggregateDataRate);
                case ChildSortDirectionEnum.PacketCountAscending: return new AscendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.PacketsPerSecond]);
                case ChildSortDirectionEnum.PacketsCountDescending: return new DescendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.PacketsPerSecond]);
                case ChildSortDirectionEnum.RetryRateAscending: return new AscendingComparator<float>(n => n.ItsRetryRate);
                case ChildSortDirectionEnum.RetryRateDescending: return new DescendingComparator<float>(n => n.ItsRetryRate);
                case ChildSortDirectionEnum.ChannelAscending:
                case ChildSortDirectionEnum.ChannelsAscending: return new AscendingComparator<float>(n => n.ItsChannelsList.Count == 0 ? 0f : n.ItsChannelsList[0]);
                case ChildSortDirectionEnum.ChannelDescending:
                case ChildSortDirectionEnum.ChannelsDescending: return new DescendingComparator<float>(n => n.ItsChannelsList.Count == 0 ? 0f : n.ItsChannelsList[0]);
                case ChildSortDirectionEnum.GrandChildrenCountAscending: return new AscendingComparator<int>(n => n.ItsGrandChildrenCount);
                case ChildSortDirectionEnum.GrandChildrenCountDescending: return new DescendingComparator<int>(n => n.ItsGrandChildrenCount);
                default: return new DescendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.BytesPerSecond]);
            }
        }
    }

    public partial class AscendingComparator<T>
    {
        public AscendingComparator(Func<Node, T> keySelector) { this.keySelector = keySelector; }
        public int Compare(Node x, Node y) => keySelector(x).CompareTo(keySelector(y));
    }

    public partial class DescendingComparator<T>
    {
        public DescendingComparator(Func<Node, T> keySelector) { this.keySelector = keySelector; }
        public int Compare(Node x, Node y) => keySelector(y).CompareTo(keySelector(x));
    }
}
