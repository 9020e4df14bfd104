/*
 * Frees disk space for a map download by deleting the downloader's whole download directory. It
 * does so only when this is the single running operation and the deletion could cover the
 * shortfall. Every refusal, and any shortfall left after deleting, surfaces as a
 * NotEnoughDiskSpaceException that carries the drive root, the needed size and the drive capacity.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.IO;
using NLog;

namespace Dorleren.Omt.Service.Util
{
	public class DownloadUtil : IDownloadUtil
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public DownloadUtil(IFileUtil fileUtil, IOperationMonitor operationMonitor, IFileDownloader queue)
		{
			if (fileUtil == null)
			{
				throw new ArgumentNullException(nameof(fileUtil));
			}

			if (operationMonitor == null)
			{
				throw new ArgumentNullException(nameof(operationMonitor));
			}

			if (queue == null)
			{
				throw new ArgumentNullException(nameof(queue));
			}

			m_fileUtil = fileUtil;
			m_operationMonitor = operationMonitor;
			m_fileDownloader = queue;
		}

		/// <summary>
		/// Example: spaceNeeded 500 and diskFreeSpace 200 leave a shortfall of 300. A download
		/// directory smaller than 300 is kept, and the call throws at once.
		/// </summary>
		public async Task TryClearMapCacheAsync(long spaceNeeded, long diskFreeSpace, CancellationToken token)
		{
			// we may have more than one client so show an error if its more than just this driver
			if (m_operationMonitor.GetOperationQueueStatus().RunningOperations.Count() > 1)
			{
				Logger.Info("Can't clear cache since this is not the last operation");
				throw CreateNotEnoughDiskSpaceException(spaceNeeded);
			}

			// let's not delete the cache if it won't free up enough space
			if (m_fileUtil.GetDirectorySize(m_fileDownloader.DownloadPath) < spaceNeeded - diskFreeSpace)
			{
				Logger.Info("Clearing cache wouldn't free up enough room");
				throw CreateNotEnoughDiskSpaceException(spaceNeeded);
			}

			// time to delete map cache
			await Task.Run(() =>
			{
				try
				{
					// A failed delete is only logged, and the free-space check below still decides
					// whether the call succeeds.
					m_fileUtil.DirectoryDelete(m_fileDownloader.DownloadPath);
				}
				catch (Exception e)
				{
					Logger.Warn(e, "Failed to clear map cache");
				}

				// after deleting we can still fail if the cache was to small
				var diskFreeSpaceAferDelete = m_fileUtil.GetFreeDiskSpace(m_fileDownloader.DownloadPath);
				// The fresh free-space reading is compared with the full spaceNeeded, not with the
				// shortfall.
				if (diskFreeSpaceAferDelete < spaceNeeded)
				{
					Logger.Info("Clearing cache did not free enough space");
					throw CreateNotEnoughDiskSpaceException(spaceNeeded);
				}
			}, token);
		}

		private NotEnoughDiskSpaceException CreateNotEnoughDiskSpaceException(long spaceNeeded)
		{
			long? capacity = m_fileUtil.GetDriveCapacity(m_fileDownloader.DownloadPath);
			// A blank download path reports the drive as "-" instead of a path root.
			string drive = string.IsNullOrWhiteSpace(m_fileDownloader.DownloadPath) ? "-" : System.IO.Path.GetPathRoot(m_fileDownloader.DownloadPath);
			return new NotEnoughDiskSpaceException("Not enough free space at drive (" + drive + ") for the specified map.", spaceNeeded, capacity);
		}

		private readonly IFileUtil m_fileUtil;
		private readonly IOperationMonitor m_operationMonitor;
		private readonly IFileDownloader m_fileDownloader;
	}
}
