using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// A Gemini map update as the map options list shows it, by the map's name; it carries no
    /// device map update of its own.
    /// </summary>
    public class GeminiDisplayUpdate : IDisplayUpdate
    {
        public GeminiDisplayUpdate(string mapName)
        {
            DisplayName = mapName;
        }

        public bool CanChangeRegion => false;

        public string DisplayLabel => Resources.MapDownload;

        public string DisplayName { get; }

        public DetailedMapUpdate MapUpdate => null;
    }
}
