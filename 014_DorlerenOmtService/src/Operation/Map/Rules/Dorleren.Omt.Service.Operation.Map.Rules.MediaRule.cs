/*
 * Checks whether the map would fit in internal storage if music were removed. The rule does not
 * apply in three cases: the device lacks music support or `DorlerenDevice.xml`, the content
 * already fits, or even removing all media is not enough. Otherwise it returns a remove-media
 * prerequisite for the shortfall without stopping processing.
 */
using System.Threading.Tasks;
using Autofac;
using DeviceManagement.Mtp.Music;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Util;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Rules;

internal class MediaRule : ICapacityRule
{
	private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

	public async Task<CapacityRuleEvaluation> EvaluateAsync(IUpdateMapRequest request, IProjection projection, IDeviceIO deviceIO)
	{
		if (!request.Device.XmlDevice.SupportsMusic() || !deviceIO.FileExistsAtStorageLocation(StorageLocation.Internal, request.Device.MountPoint, "Dorleren\\DorlerenDevice.xml"))
		{
			return CapacityRuleEvaluation.CreateUnapplied();
		}
		// For example, 1000 free plus 500 removable gives 1500. Content of 2000 is 500 short, and
		// with 800 of media, 2000 <= 2300, so a prerequisite of 500 is returned.
		long expectedFreeSpace = projection.InternalFree + projection.SizeOfRemovableInternalFiles;
		if (projection.TotalSizeOfMapContent <= expectedFreeSpace)
		{
			return CapacityRuleEvaluation.CreateUnapplied();
		}
		long bytesAvailable = 0L;
		// With no music manager, media counts as 0 bytes, so the check below fails again and the
		// rule does not apply.
		IMusicDeviceManager music = DeviceManagementInterop.GetMusicDeviceManager(request.Device.MountPoint);
		if (music != null)
		{
			bytesAvailable = (long)(await music.GetMediaSizeAsync());
		}
		if (projection.TotalSizeOfMapContent <= expectedFreeSpace + bytesAvailable)
		{
			Logger.Info("Media rule could apply if some music is removed.");
			return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateRemoveMedia(projection.TotalSizeOfMapContent - expectedFreeSpace), stopProcessing: false);
		}
		Logger.Info("Media rule does not apply. The update does not fit internally.");
		return CapacityRuleEvaluation.CreateUnapplied();
	}
}
