/*
 * Owns one native buffer pointer and frees it through NativeHeap.Free on disposal. The disposing
 * flag is not checked, and SuppressFinalize then skips finalization.
 */
using System;
using System.Runtime.ExceptionServices;

namespace msclr.interop
{
    internal class NativeBufferHandle : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void FreeBuffer()
        {
            NativeHeap.Free(_ptr);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            FreeBuffer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
