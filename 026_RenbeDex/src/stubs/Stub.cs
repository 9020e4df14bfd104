/*
 * Declares an empty internal class with no members.
 */
namespace stubs
{
    class Stub
    {
    }
}
