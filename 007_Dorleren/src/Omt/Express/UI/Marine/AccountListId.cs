/*
 * Constant account list identifiers; only the marine list is defined.
 */
namespace Dorleren.Omt.Express.UI.Marine
{
    public static class AccountListId
    {
        public const string Marine = "Marine";
    }
}
