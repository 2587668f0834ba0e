/*
 * Collects objects in a cleanup list. On disposal it disposes each entry that implements
 * IDisposable, in list order, and skips the other entries. The list is internal, so other code in
 * the assembly adds the entries that this context later releases.
 */
using System;
using System.Collections.Generic;

namespace msclr.interop
{
    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        private void CleanUp()
        {
            foreach (object item in _clean_up_list)
            {
                var disposable = item as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Cleanup runs only when disposing is true, so a call with false releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public class GcScope
        {
            public GcScope()
            {
            }
        }

        public class ExceptionScope
        {
            public ExceptionScope()
            {
            }
        }
    }
}
