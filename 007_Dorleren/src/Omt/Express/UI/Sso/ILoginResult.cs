/*
 * Login result contract that exposes only whether the login has completed.
 */
namespace Dorleren.Omt.Express.UI.Sso
{
    public interface ILoginResult
    {
        bool IsComplete { get; }
    }
}
