/*
 * Orders nodes by the selected key, largest first, by comparing y's key against x's.
 */
using System;

namespace PacketModel
{
    public partial class DescendingComparator<T>
    {
        public DescendingComparator(Func<Node, T> keySelector) { this.keySelector = keySelector; }
        public int Compare(Node x, Node y) => keySelector(y).CompareTo(keySelector(x));
    }
}
