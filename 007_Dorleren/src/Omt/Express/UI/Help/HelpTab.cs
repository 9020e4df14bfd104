/*
 * Help topics that can be selected as tabs, from getting started through sending reports.
 */
namespace Dorleren.Omt.Express.UI.Help
{
    public enum HelpTab
    {
        GettingStarted,
        Registering,
        UpdatingMaps,
        ChangeRegion,
        ANTDevices,
        UploadingToConnect,
        Nicknames,
        Favorites,
        Languages,
        Music,
        RemovingDevice,
        SendReports,
    }
}
