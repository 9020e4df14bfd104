/*
 * Carries the answer that lets a paused important-software update continue. Each static factory
 * pairs the operation token with the confirmation status being answered. The private constructor
 * means these factories are the only way to build one.
 */
using System;

namespace Dorleren.Omt.Service.Operation.Software
{
	public class ContinueUpdateImportantSoftwareRequest
	{
		private ContinueUpdateImportantSoftwareRequest() { }

		public static ContinueUpdateImportantSoftwareRequest CreateDeleteActivitiesRequest(OperationToken token)
		{
			return new ContinueUpdateImportantSoftwareRequest
			{
				Token = token,
				OriginalStatus = UpdateSoftwareStatus.ConfirmActivityDelete,
			};
		}

		public static ContinueUpdateImportantSoftwareRequest CreatePendingGolfMapRequest(OperationToken token, string mapPartNumber)
		{
			return new ContinueUpdateImportantSoftwareRequest
			{
				Token = token,
				OriginalStatus = UpdateSoftwareStatus.ConfirmGolfMapUpdate,
				GolfMapPartNumber = mapPartNumber,
			};
		}

		/// <summary>
		/// Only this factory rejects a null, empty or whitespace part number.
		/// CreatePendingGolfMapRequest stores whatever it is given.
		/// </summary>
		public static ContinueUpdateImportantSoftwareRequest CreateDeleteGolfMapRequest(OperationToken token, string mapPartNumber)
		{
			if (string.IsNullOrWhiteSpace(mapPartNumber))
				throw new ArgumentException("mapPartNumber cannot be empty.");

			return new ContinueUpdateImportantSoftwareRequest
			{
				Token = token,
				OriginalStatus = UpdateSoftwareStatus.ConfirmGolfLossOfRegion,
				GolfMapPartNumber = mapPartNumber,
			};
		}

		public static ContinueUpdateImportantSoftwareRequest CreateDeviceRestartedRequest(OperationToken token)
		{
			return new ContinueUpdateImportantSoftwareRequest
			{
				Token = token,
				OriginalStatus = UpdateSoftwareStatus.DeviceRestartRequired,
			};
		}

		public OperationToken Token { get; private set; }
		public UpdateSoftwareStatus OriginalStatus { get; private set; }
		/// <summary>
		/// Left null by the activity-delete and device-restart factories.
		/// </summary>
		public string GolfMapPartNumber { get; private set; }


	}
}
