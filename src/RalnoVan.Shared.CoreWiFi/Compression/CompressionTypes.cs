/*
 * Declares plain data types: a five-value level enum, a four-state phase enum, and two mutable
 * structs that pair values.
 */
using System;

namespace Compression
{
    internal enum Level
    {
        Zero = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
    }

    internal enum Phase
    {
        Idle = 0,
        Active = 1,
        Waiting = 2,
        Done = 3,
    }

    internal struct Envelope
    {
        public Phase State;
        /// <summary>
        /// Payload is typed as object, so any value type stored here is boxed.
        /// </summary>
        public object Payload;
    }

    internal struct SymbolCode
    {
        public int Code;
        public int Length;
    }
}
