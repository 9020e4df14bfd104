/*
 * Checks for and downloads application updates with Velopack's UpdateManager against a fixed
 * update feed. CheckForAppUpdate returns update info only when an update exists and is not a
 * downgrade, and null otherwise. That info is meant to be passed to StartAppUpdate, which
 * downloads the release. Errors are logged and turned into null or false rather than thrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Velopack;

namespace Dorleren.Omt.Express.Velopack
{
    public class VelopackUpdateManager
    {
        public void Start()
        {
        }

        public async Task<UpdateInfo> CheckForAppUpdate(CancellationToken token)
        {
            Uri updateUrl = DefaultAppUpdateUrl;
            try
            {
                if (!string.IsNullOrWhiteSpace(""))
                {
                    updateUrl = new Uri("");
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed setting Uri to ");
            }

            try
            {
                // A new manager is built on each call, so nothing is kept between the check and
                // the download.
                UpdateManager mgr = new UpdateManager(updateUrl.AbsoluteUri);

                Logger.Info( "Checking for Express updates at " + updateUrl.AbsoluteUri);
                var updates = await mgr.CheckForUpdatesAsync();

                // A downgrade, where the feed's release is older than the installed one, is
                // treated as no update.
                if (updates is not null && !updates.IsDowngrade)
                {
                    Logger.Info($"Found Velopack Update: {updates.TargetFullRelease.Version}");
                    return updates;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed Express update check at: " + updateUrl.AbsoluteUri);
                return null;
            }
        }
        public async Task<bool> StartAppUpdate(UpdateInfo updateInfo, CancellationToken token)
        {
            Uri updateUrl = DefaultAppUpdateUrl;
            try
            {
                if (!string.IsNullOrWhiteSpace(""))
                {
                    updateUrl = new Uri("");
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed setting Uri to ");
            }

            try
            {
                UpdateManager mgr = new UpdateManager(updateUrl.AbsoluteUri);
                // Null or downgrade info skips the download, and the method falls through to
                // return false.
                if (updateInfo is not null && !updateInfo.IsDowngrade)
                {
                    Logger.Info($"Starting Download of Version: {updateInfo.TargetFullRelease.Version}");
                    // Only the download happens here; nothing in this class applies the downloaded
                    // update or restarts the app.
                    await mgr.DownloadUpdatesAsync(updateInfo, null, token);
                    Logger.Info($"Successfully Updated Express to {updateInfo.TargetFullRelease.Version}");
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to download application update");
                // Download failures, including cancellation through token, are logged and return
                // false.
                return false;
            }
            return false;
        }

        /// <summary>
        /// Both methods use this as the update feed location.
        /// </summary>
        private static readonly Uri DefaultAppUpdateUrl = new Uri("https://downloads.example/express/pc");        
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
