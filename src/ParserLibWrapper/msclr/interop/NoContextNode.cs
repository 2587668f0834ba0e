/*
 * Context node whose own static _Needs_Context is false.
 */
namespace msclr.interop
{
    internal class NoContextNode : context_node_base
    {
        public NoContextNode()
        {
        }

        /// <summary>
        /// new hides the base flag: NoContextNode._Needs_Context reads false, while
        /// context_node_base._Needs_Context stays true.
        /// </summary>
        public new static bool _Needs_Context = false;
    }
}
