/*
 * One symbol's Huffman code and code length; DeflateTables skips symbols whose length is 0.
 */
namespace Compression
{
    internal struct SymbolCode
    {
        public int Code;

        public int Length;
    }
}
