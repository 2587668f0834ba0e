/*
 * Orders nodes by the selected key, smallest first, through the key's IComparable.CompareTo.
 */
using System;

namespace PacketModel
{
    public partial class AscendingComparator<T>
    {
        public AscendingComparator(Func<Node, T> keySelector) { this.keySelector = keySelector; }
        public int Compare(Node x, Node y) => keySelector(x).CompareTo(keySelector(y));
    }
}
