/// <summary>
/// The deflate tables and Huffman-tree building that Inflater uses. A HuffmanCode holds one symbol's
/// code length in Symbol and, once codes are assigned, its canonical code in Length.
/// </summary>
internal static class StateMachineHelper
{
    /// <summary>Distance base values for distance codes 0–29.</summary>
    internal static readonly int[] zm =
    {
        1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769,
        1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
    };

    /// <summary>Extra bits for distance codes 0–29.</summary>
    internal static readonly int[] zn =
    {
        0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13
    };

    /// <summary>The order in which code-length code lengths are stored.</summary>
    internal static readonly int[] zj = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

    private static readonly int[] LengthBase =
    {
        3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
    };

    private static readonly int[] LengthExtra =
    {
        0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0
    };

    /// <summary>The fixed literal/length and distance trees.</summary>
    internal static readonly HuffmanTables zi = BuildFixed();

    /// <summary>Base length and extra bits of length symbol 257–285.</summary>
    internal static void zq(int symbol, out int baseLength, out int extraBits)
    {
        int index = symbol - 257;
        if (index < 0 || index >= LengthBase.Length)
            throw new System.IO.InvalidDataException();
        baseLength = LengthBase[index];
        extraBits = LengthExtra[index];
    }

    /// <summary>Ranges for code lengths, with their canonical codes assigned.</summary>
    internal static HuffmanCode[] zq(int[] lengths)
    {
        var ranges = new HuffmanCode[lengths.Length];
        for (int i = 0; i < lengths.Length; i++)
            ranges[i].Symbol = lengths[i];
        zq(ranges);
        return ranges;
    }

    /// <summary>Assigns canonical Huffman codes (RFC 1951, 3.2.2) from the lengths in Symbol.</summary>
    internal static void zq(HuffmanCode[] ranges)
    {
        int maxBits = 0;
        foreach (var range in ranges)
            if (range.Symbol > maxBits)
                maxBits = range.Symbol;
        var count = new int[maxBits + 1];
        foreach (var range in ranges)
            count[range.Symbol]++;
        count[0] = 0;
        var next = new int[maxBits + 2];
        int code = 0;
        for (int bits = 1; bits <= maxBits; bits++)
        {
            code = (code + count[bits - 1]) << 1;
            next[bits] = code;
        }
        for (int i = 0; i < ranges.Length; i++)
            if (ranges[i].Symbol != 0)
                ranges[i].Length = next[ranges[i].Symbol]++;
    }

    /// <summary>The literal/length and distance trees of a dynamic block.</summary>
    internal static HuffmanTables zq(HuffmanCode[] literalRanges, HuffmanCode[] distanceRanges) =>
        new HuffmanTables { aal = afi(literalRanges), aam = afi(distanceRanges) };

    /// <summary>Builds a decoding tree: codes are read most significant bit first, 1 goes right.</summary>
    internal static HuffmanNode afi(HuffmanCode[] ranges)
    {
        var root = new HuffmanNode();
        for (int symbol = 0; symbol < ranges.Length; symbol++)
        {
            int length = ranges[symbol].Symbol;
            if (length == 0)
                continue;
            var node = root;
            for (int bit = length - 1; bit >= 0; bit--)
            {
                bool one = ((ranges[symbol].Length >> bit) & 1) == 1;
                var child = one ? node.aak : node.aaj;
                if (child == null)
                {
                    child = new HuffmanNode();
                    if (one) node.aak = child; else node.aaj = child;
                }
                node = child;
            }
            node.aah = true;
            node.aai = symbol;
        }
        return root;
    }

    private static HuffmanTables BuildFixed()
    {
        var literals = new int[288];
        for (int i = 0; i < 288; i++)
            literals[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
        var distances = new int[30];
        for (int i = 0; i < 30; i++)
            distances[i] = 5;
        return zq(zq(literals), zq(distances));
    }
}
