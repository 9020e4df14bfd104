/*
 * Internal base class whose static flag _Needs_Context starts as true.
 */
namespace msclr
{
namespace interop
{
    internal class context_node_base
    {
        public context_node_base() { }

        public static bool _Needs_Context = true;
    }
}
}
