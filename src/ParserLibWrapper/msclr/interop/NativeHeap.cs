using System;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    /// <summary>The C runtime helper the C++/CLI marshalling called: frees a buffer from the global heap.</summary>
    internal static class NativeHeap
    {
        /// <summary>
        /// A null buffer is ignored. Any other buffer must come from the global heap.
        /// </summary>
        internal static unsafe void Free(sbyte* buffer)
        {
            if (buffer != null)
                Marshal.FreeHGlobal((IntPtr)buffer);
        }
    }
}
