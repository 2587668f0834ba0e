namespace Compression
{
    /// <summary>
    /// The deflate tables and Huffman-tree building that Inflater uses. A SymbolCode holds one symbol's
    /// code length and, once codes are assigned, its canonical code.
    /// </summary>
    internal static class DeflateTables
    {
        /// <summary>Distance base values for distance codes 0–29.</summary>
        internal static readonly int[] DistanceBase =
        {
            1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769,
            1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
        };

        /// <summary>Extra bits for distance codes 0–29.</summary>
        internal static readonly int[] DistanceExtraBits =
        {
            0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13
        };

        /// <summary>The order in which code-length code lengths are stored.</summary>
        internal static readonly int[] CodeLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

        private static readonly int[] LengthBase =
        {
            3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
        };

        private static readonly int[] LengthExtra =
        {
            0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0
        };

        /// <summary>The fixed literal/length and distance trees.</summary>
        internal static readonly HuffmanTree FixedTrees = BuildFixed();

        /// <summary>Base length and extra bits of length symbol 257–285.</summary>
        internal static void DecodeLengthCode(int symbol, out int baseLength, out int extraBits)
        {
            int index = symbol - 257;
            if (index < 0 || index >= LengthBase.Length)
                throw new System.IO.InvalidDataException();
            baseLength = LengthBase[index];
            extraBits = LengthExtra[index];
        }

        /// <summary>Symbol codes for code lengths, with their canonical codes assigned.</summary>
        internal static SymbolCode[] BuildCodes(int[] lengths)
        {
            var codes = new SymbolCode[lengths.Length];
            for (int i = 0; i < lengths.Length; i++)
                codes[i].Length = lengths[i];
            AssignCodes(codes);
            return codes;
        }

        /// <summary>Assigns canonical Huffman codes (RFC 1951, 3.2.2) from their lengths.</summary>
        internal static void AssignCodes(SymbolCode[] codes)
        {
            int maxBits = 0;
            foreach (var symbolCode in codes)
                if (symbolCode.Length > maxBits)
                    maxBits = symbolCode.Length;
            var count = new int[maxBits + 1];
            foreach (var symbolCode in codes)
                count[symbolCode.Length]++;
            count[0] = 0;
            var next = new int[maxBits + 2];
            int code = 0;
            for (int bits = 1; bits <= maxBits; bits++)
            {
                code = (code + count[bits - 1]) << 1;
                next[bits] = code;
            }
            for (int i = 0; i < codes.Length; i++)
                if (codes[i].Length != 0)
                    codes[i].Code = next[codes[i].Length]++;
        }

        /// <summary>The literal/length and distance trees of a dynamic block.</summary>
        internal static HuffmanTree BuildTrees(SymbolCode[] literalCodes, SymbolCode[] distanceCodes) =>
            new HuffmanTree { LiteralRoot = BuildTree(literalCodes), DistanceRoot = BuildTree(distanceCodes) };

        /// <summary>Builds a decoding tree: codes are read most significant bit first, 1 goes right.</summary>
        internal static HuffmanNode BuildTree(SymbolCode[] codes)
        {
            var root = new HuffmanNode();
            for (int symbol = 0; symbol < codes.Length; symbol++)
            {
                int length = codes[symbol].Length;
                if (length == 0)
                    continue;
                var node = root;
                for (int bit = length - 1; bit >= 0; bit--)
                {
                    bool one = ((codes[symbol].Code >> bit) & 1) == 1;
                    var child = one ? node.Right : node.Left;
                    if (child == null)
                    {
                        child = new HuffmanNode();
                        if (one) node.Right = child; else node.Left = child;
                    }
                    node = child;
                }
                node.IsLeaf = true;
                node.Value = (ushort)symbol;
            }
            return root;
        }

        private static HuffmanTree BuildFixed()
        {
            var literals = new int[288];
            for (int i = 0; i < 288; i++)
                literals[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
            var distances = new int[30];
            for (int i = 0; i < 30; i++)
                distances[i] = 5;
            return BuildTrees(BuildCodes(literals), BuildCodes(distances));
        }
    }
}
