/*
 * Whether a navigation request is an ordinary one or came from a launch URL.
 */
namespace Dorleren.Omt.Express.UI.Navigation
{
    public enum NavigationRequestType
    {
        Normal,
        LaunchedFromUrl,
    }
}
