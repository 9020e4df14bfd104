/*
 * States of a password entry: nothing entered, valid, or invalid.
 */
namespace Dorleren.Omt.Express.UI.Consent.Revoke
{
    public enum PasswordState
    {
        Empty,
        Valid,
        Invalid
    }
}
