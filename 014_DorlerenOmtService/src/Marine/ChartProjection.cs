/*
 * Works out what installing a set of chart images and their additions will cost and where each one
 * will land, before anything is downloaded or written. The static ProjectAsync builds an instance
 * through the validating constructor and then runs the private ProjectAsync, which fills every
 * size, path and volume property, so callers only ever see a fully computed projection. Sizes come
 * from downloaded manifests or the deliverable's own size, and are offset by files already present
 * in the download folder or at the install targets. Install paths are built from
 * InstallPathFormat.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Shared.Net;

namespace Dorleren.Omt.Service.Marine
{
    public class ChartProjection : IChartProjection
    {
        /// <summary>
        /// File name used for the first image when the account does not support N maps; a
        /// projection that would replace an existing file of this name records it in
        /// CriticalFilesOverwritten.
        /// </summary>
        public const string GmapSupp = "gmapsupp";
        private const string BaseInstallDirectory = "Dorleren";
        /// <summary>
        /// Gives "{0}\Dorleren\{1}.img". For example, with "E:" and "gmapsupp" it gives
        /// "E:\Dorleren\gmapsupp.img".
        /// </summary>
        public static string InstallPathFormat => Path.Combine(@"{0}", BaseInstallDirectory, @"{1}.img");

        private readonly IReadOnlyList<ChartImage> m_images;
        private readonly string m_installPath;
        private readonly HttpClient m_httpClient;
        private readonly IFileUtil m_fileUtil;
        private readonly IFileDownloader m_fileDownloader;
        private readonly string m_sellableChartRegionId;
        private readonly bool m_doesAccountSupportNMaps;
        /// <summary>
        /// Part number to target .img path; filled in ProjectAsync, where a later entry with the
        /// same part number replaces an earlier one.
        /// </summary>
        private readonly Dictionary<string, string> m_installPaths = new Dictionary<string, string>();
        /// <summary>
        /// Part number to built size, written only for content that has a manifest URL; BuildSizes
        /// is a read-only view over this same dictionary, so it shows those writes.
        /// </summary>
        private readonly Dictionary<string, long> m_buildSizes;
        private readonly List<string> m_criticalFilesOverwritten = new List<string>();
        public ReadOnlyDictionary<string, long> BuildSizes {get;}
        public long PrebuiltSize
        {
            get;
            private set;
        }
        public long BuiltSize
        {
            get;
            private set;
        }
        public long? InstallVolumeCapacity
        {
            get;
            private set;
        }
        public long? InstallVolumeFreeSpace
        {
            get;
            private set;
        }
        public long? InstallVolumeExpectedFreeSpace
        {
            get;
            private set;
        }
        public long? ComputerVolumeCapacity
        {
            get;
            private set;
        }
        public long? ComputerVolumeFreeSpace
        {
            get;
            private set;
        }
        /// <summary>
        /// Starts at 0 and accumulates, for each piece of content, its total size minus the bytes
        /// already found at its local download paths, e.g. 150 listed bytes with 30 already on disk
        /// adds 120.
        /// </summary>
        public long ComputerVolumeExpectedFreeSpace
        {
            get;
            private set;
        }
        /// <summary>
        /// Wraps the live dictionary in a new read-only view on each access rather than copying it.
        /// </summary>
        public IReadOnlyDictionary<string, string> InstallationPaths => new ReadOnlyDictionary<string, string>(m_installPaths);
        public IReadOnlyList<string> CriticalFilesOverwritten => this.m_criticalFilesOverwritten.AsReadOnly();
        public bool InstallationPathExists
        {
            get;
            private set;
        }
        public bool IsInstallationVolumeReadOnly
        {
            get;
            private set;
        }
        /// <summary>
        /// Gives "{installPath}\Dorleren\gmapsupp.unl", or uses the first image's part number
        /// instead of gmapsupp when the account supports N maps, matching the name GetInstallPath
        /// gives that first image.
        /// </summary>
        public string UnlockInstallationPath
        {
            get
            {
                var filePath = m_installPath + @"\Dorleren" + @"\";
                var fileName = GmapSupp;
                if (this.m_doesAccountSupportNMaps)
                {
                    fileName = this.m_images.First().PartNumber;
                }
                return filePath + fileName + ".unl";
            }
        }
        public string GmaInstallationPath
        {
            get
            {
                var filePath = m_installPath + @"\Dorleren" + @"\";
                var fileName = GmapSupp;
                if (this.m_doesAccountSupportNMaps)
                {
                    fileName = this.m_images.First().PartNumber;
                }
                return filePath + fileName + ".gma";
            }
        }
        /// <summary>
        /// Single entry point: construction alone leaves every computed property at its default, so
        /// the projection is only usable after the awaited ProjectAsync completes.
        /// </summary>
        public static async Task<ChartProjection> ProjectAsync(ChartInstallRequest request, IFileUtil fileUtil, IFileDownloader fileDownloader, HttpClient httpClient)
        {
            ChartProjection projection = new ChartProjection(request, fileUtil, fileDownloader, httpClient);
            await projection.ProjectAsync();
            return projection;
        }
        /// <summary>
        /// Checks run in order and throw on the first failure; httpClient is only checked at its
        /// assignment, after the request fields, fileUtil and fileDownloader have passed.
        /// </summary>
        private ChartProjection(ChartInstallRequest request, IFileUtil fileUtil, IFileDownloader fileDownloader, HttpClient httpClient)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            if (request.Account == null)
            {
                throw new ArgumentException("Account can not be null");
            }
            if (request.ChartInfo == null)
            {
                throw new ArgumentException("ChartInfo can not be empty");
            }
            if (request.ChartImages == null || !request.ChartImages.Any())
            {
                throw new ArgumentException("ChartImages can not be empty");
            }
            if (String.IsNullOrWhiteSpace(request.InstallPath))
            {
                throw new ArgumentException("InstallPath can not be empty");
            }
            if (fileUtil == null)
            {
                throw new ArgumentNullException("fileUtil");
            }
            if (fileDownloader == null)
            {
                throw new ArgumentNullException("fileDownloader");
            }
            if (String.IsNullOrWhiteSpace(request.ChartInfo.SellableChartRegionId))
            {
                throw new ArgumentException("SellableChartRegionId can not be empty");
            }
            m_images = request.ChartImages.AsReadOnly();
            m_installPath = request.InstallPath;
            m_doesAccountSupportNMaps = request.DoesAccountSupportNMaps;
            m_sellableChartRegionId = request.ChartInfo.SellableChartRegionId;
            m_fileUtil = fileUtil;
            m_fileDownloader = fileDownloader;
            // A null client throws here rather than failing later at the first manifest download.
            m_httpClient = httpClient ?? throw new ArgumentNullException("httpClient");
            m_buildSizes = new Dictionary<string, long>();
            this.BuildSizes = new ReadOnlyDictionary<string, long>(m_buildSizes);
        }
        private async Task ProjectAsync()
        {
            // Flattens the additions of all images; the same list is reused below to give each
            // addition an install path.
            var allAdditions = this.m_images.SelectMany(x => x.Additions).ToList();

            // Maps and additions are each grouped by part number and keep only the first
            // deliverable per part number, so duplicates are sized once; the two groups are
            // concatenated without merging.
            var mapsDeliverableList = m_images.GroupBy(x => x.PartNumber).Select(x => new { PartNumber = x.Key, Deliverable = x.First().Deliverable });
            var additionsDeliverableList = allAdditions.GroupBy(x => x.PartNumber).Select(x => new { PartNumber = x.Key, Deliverable = x.First() as IContentDeliverable });
            var uniqueContent = mapsDeliverableList.ToList();
            uniqueContent = uniqueContent.Concat(additionsDeliverableList).ToList();
            // Content with a manifest is sized from its manifest items, and the rest is handled
            // after this loop.
            foreach (var content in uniqueContent.Where(x => x.Deliverable.ManifestUrl != null))
            {
                IContentDeliverable deliverable = content.Deliverable;
                IReadOnlyList<IDownloadable> manifestItems = await m_httpClient.DownloadManifestAsync(deliverable.ManifestUrl, deliverable.UpdateKey, deliverable.DownloadHosts);
                // Items without a size count as 0.
                var totalManifestSize = manifestItems.Sum(x => x.Size ?? 0);
                var localSize = await this.GetSizeAsync(manifestItems.Select(x => FileDownloader.GenerateLocalPath(m_fileDownloader.DownloadPath, x)));
                this.PrebuiltSize += totalManifestSize;
                this.ComputerVolumeExpectedFreeSpace += (totalManifestSize - localSize);
                // BuiltSize prefers the deliverable's own size and falls back to the manifest
                // total; e.g. items of 100 and 50 with no own size add 150 to both PrebuiltSize
                // and BuiltSize.
                this.BuiltSize += deliverable.Downloadable?.Size ?? totalManifestSize;
                m_buildSizes[content.PartNumber] = deliverable.Downloadable?.Size ?? totalManifestSize;
            }
            // Content with no manifest but a direct download is summed as one batch, using the
            // same size rules as the manifest loop.
            var downloadables = uniqueContent.Select(x => x.Deliverable).Where(x => x.ManifestUrl == null && x.Downloadable != null).Select(x => x.Downloadable).ToList();
            var totalDownloadableSize = downloadables.Sum(x => x.Size ?? 0);
            var localSize1 = await this.GetSizeAsync(downloadables.Select(x => FileDownloader.GenerateLocalPath(m_fileDownloader.DownloadPath, x)));
            this.PrebuiltSize += totalDownloadableSize;
            this.ComputerVolumeExpectedFreeSpace += (totalDownloadableSize - localSize1);
            this.BuiltSize += totalDownloadableSize;

            // The first image is passed isFirst = true, so it alone can be named gmapsupp; the
            // constructor already rejects an empty image list.
            if (this.m_images.Any())
            {
                ChartImage first = this.m_images.First();
                this.m_installPaths[first.PartNumber] = this.GetInstallPath(first, true);
            }

            foreach (var image in this.m_images.Skip(1))
            {
                this.m_installPaths[image.PartNumber] = this.GetInstallPath(image, false);
            }

            foreach (var addition in allAdditions)
            {
                this.m_installPaths[addition.PartNumber] = this.GetInstallPath(addition);
            }

            // Volume figures are read for both the download folder and the install root, so they
            // can be compared with the sizes computed above.
            this.ComputerVolumeFreeSpace = this.m_fileUtil.GetFreeDiskSpace(m_fileDownloader.DownloadPath);
            this.ComputerVolumeCapacity = this.m_fileUtil.GetDriveCapacity(m_fileDownloader.DownloadPath);
            this.InstallVolumeFreeSpace = this.m_fileUtil.GetFreeDiskSpace(this.m_installPath);
            this.InstallVolumeCapacity = this.m_fileUtil.GetDriveCapacity(this.m_installPath);
            this.InstallationPathExists = this.m_fileUtil.DirectoryExists(this.m_installPath);
            this.IsInstallationVolumeReadOnly = this.m_fileUtil.IsReadOnly(this.m_installPath);

            // Bytes already present at the target paths will be replaced, so they are added back
            // to the free space; if InstallVolumeFreeSpace is null, the sum stays null.
            long fileSize = await GetSizeAsync(this.m_installPaths.Values);
            this.InstallVolumeExpectedFreeSpace = this.InstallVolumeFreeSpace + fileSize;

            // A gmapsupp file that already exists at a target path is reported as a critical
            // overwrite, which only happens when the first image was given that name.
            var gmapSuppPath = string.Format(ChartProjection.InstallPathFormat, this.m_installPath, GmapSupp);
            if (this.InstallationPaths.Values.Any(x => x == gmapSuppPath) && this.m_fileUtil.FileExists(gmapSuppPath))
            {
                this.m_criticalFilesOverwritten.Add(gmapSuppPath);
            }
        }
        /// <summary>
        /// Runs on the thread pool and counts a missing file as 0 bytes, so an empty or all-missing
        /// set of paths gives 0.
        /// </summary>
        private async Task<long> GetSizeAsync(IEnumerable<string> paths)
        {
            return await Task.Run(() =>
                paths.Sum(path => m_fileUtil.FileExists(path) ? m_fileUtil.Size(path) : 0));
        }
        /// <summary>
        /// With install path "E:" and a part number P, this gives "E:\Dorleren\P.img" in every case
        /// except the first image of an account without N maps support.
        /// </summary>
        private string GetInstallPath(ChartImage image, bool isFirst)
        {
            if (isFirst && m_doesAccountSupportNMaps == false)
            {
                return String.Format(ChartProjection.InstallPathFormat, m_installPath, GmapSupp);
            }
            return string.Format(ChartProjection.InstallPathFormat, m_installPath, image.PartNumber);
        }
        /// <summary>
        /// Additions are always named by their part number.
        /// </summary>
        private string GetInstallPath(ChartAddition addition)
        {
            return string.Format(ChartProjection.InstallPathFormat, m_installPath, addition.PartNumber);
        }
    }
}
