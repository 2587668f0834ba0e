/*
 * Holds the key selector that Compare uses to order Node values descending.
 */
using System;
using System.Collections.Generic;

namespace PacketModel {
    public partial class DescendingComparator<T> : IComparer<Node> where T : IComparable {
        private readonly Func<Node, T> keySelector;
    }
}
