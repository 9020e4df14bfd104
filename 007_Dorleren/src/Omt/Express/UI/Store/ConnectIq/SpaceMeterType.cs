/*
 * Kinds of space use; Free has no case in the converter and shows as gray.
 */
namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    public enum SpaceMeterType
    {
        Free = 0,
        WatchFace = 1,
        WatchApp = 2,
        Widget = 3,
        DataField = 4
    };
}
