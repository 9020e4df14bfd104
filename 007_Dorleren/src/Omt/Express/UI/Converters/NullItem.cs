/*
 * A dynamic object where reading any member returns another NullItem and the text form is empty,
 * so a chain of member reads on it displays nothing instead of failing.
 */
using System.Dynamic;

namespace Dorleren.Omt.Express.UI.Converters
{
    public sealed class NullItem : DynamicObject
    {
        public override bool TryGetMember(GetMemberBinder getMemberBinder, out object result)
        {
            result = new NullItem();
            return true;
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
