/*
 * Turns a sort direction into a comparer that orders sibling nodes by one key. Complete uses it to
 * sort each child list before arcs are split, so the order decides both the layout and the colour
 * order. Each case pairs a key selector with an ascending or descending comparer of that key's
 * type. Null strings are replaced by the empty string, so the comparers never see null. Any
 * direction not listed falls back to bytes, largest first, which matches the tree's default
 * direction.
 */
using System.Collections.Generic;

namespace PacketModel
{
    public static partial class NodeComparatorFactory
    {
        public static IComparer<Node> Create(ChildSortDirectionEnum direction)
        {
            // Each key is read from fields AddPacket and Complete fill in, so these comparers give
            // meaningful orders only once a node's packets are counted and its data rate is
            // derived.
            switch (direction)
            {
                case ChildSortDirectionEnum.MacAscending: return new AscendingComparator<ulong>(n => n.ItsMacAddressLongValue);
                case ChildSortDirectionEnum.MacDescending: return new DescendingComparator<ulong>(n => n.ItsMacAddressLongValue);
                // The alias is null when no alias is set for the node's MAC, so such nodes compare
                // as the empty string and sort together at one end.
                case ChildSortDirectionEnum.ApAliasAscending: return new AscendingComparator<string>(n => n.ItsApAlias ?? string.Empty);
                case ChildSortDirectionEnum.ApAliasDescending: return new DescendingComparator<string>(n => n.ItsApAlias ?? string.Empty);
                case ChildSortDirectionEnum.SsidAscending: return new AscendingComparator<string>(n => n.ItsSsid ?? string.Empty);
                case ChildSortDirectionEnum.SsidDescending: return new DescendingComparator<string>(n => n.ItsSsid ?? string.Empty);
                // "Time" sorts by the PercentUtilization slot, which holds the node's summed
                // airtime in ms.
                case ChildSortDirectionEnum.TimeAscending: return new AscendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.PercentUtilization]);
                case ChildSortDirectionEnum.TimeDescending: return new DescendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.PercentUtilization]);
                case ChildSortDirectionEnum.ByteCountAscending: return new AscendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.BytesPerSecond]);
                case ChildSortDirectionEnum.ByteCountDescending: return new DescendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.BytesPerSecond]);
                case ChildSortDirectionEnum.NameAscending: return new AscendingComparator<string>(n => n.ItsName ?? string.Empty);
                case ChildSortDirectionEnum.NameDescending: return new DescendingComparator<string>(n => n.ItsName ?? string.Empty);
                // Sorting by child count runs while the parent's Complete recurses, so it reads
                // whatever child count the nodes hold at that point.
                case ChildSortDirectionEnum.ChildrenCountAscending: return new AscendingComparator<int>(n => n.ItsChildrenCount);
                case ChildSortDirectionEnum.ChildrenCountDescending: return new DescendingComparator<int>(n => n.ItsChildrenCount);
                case ChildSortDirectionEnum.DataRateAscending: return new AscendingComparator<double>(n => n.ItsAggregateDataRate);
                case ChildSortDirectionEnum.DataRateDescending: return new DescendingComparator<double>(n => n.ItsAggregateDataRate);
                case ChildSortDirectionEnum.PacketCountAscending: return new AscendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.PacketsPerSecond]);
                case ChildSortDirectionEnum.PacketsCountDescending: return new DescendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.PacketsPerSecond]);
                case ChildSortDirectionEnum.RetryRateAscending: return new AscendingComparator<float>(n => n.ItsRetryRate);
                case ChildSortDirectionEnum.RetryRateDescending: return new DescendingComparator<float>(n => n.ItsRetryRate);
                // Singular and plural channel directions share one key: the first channel seen for
                // the node, or 0 when no channel was counted.
                case ChildSortDirectionEnum.ChannelAscending:
                case ChildSortDirectionEnum.ChannelsAscending: return new AscendingComparator<float>(n => n.ItsChannelsList.Count == 0 ? 0f : n.ItsChannelsList[0]);
                case ChildSortDirectionEnum.ChannelDescending:
                case ChildSortDirectionEnum.ChannelsDescending: return new DescendingComparator<float>(n => n.ItsChannelsList.Count == 0 ? 0f : n.ItsChannelsList[0]);
                case ChildSortDirectionEnum.GrandChildrenCountAscending: return new AscendingComparator<int>(n => n.ItsGrandChildrenCount);
                case ChildSortDirectionEnum.GrandChildrenCountDescending: return new DescendingComparator<int>(n => n.ItsGrandChildrenCount);
                // An unknown or new enum value does not throw; it quietly gets this default order.
                default: return new DescendingComparator<double>(n => n.ItsAggregateValue[Infrastructure.Enums.TreepieTypeEnum.BytesPerSecond]);
            }
        }
    }
}
