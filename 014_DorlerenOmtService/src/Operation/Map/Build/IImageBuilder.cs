/*
 * Builds an image file from a list of files, with a label, part number and version, and reports
 * progress; telemetry defaults to null.
 */
namespace Dorleren.Omt.Service.Operation.Map.Build
{
	using System;
	using System.Collections.Generic;
	using Shared.Analytics;
	using Dorleren.Omt.Util.Progress;

	public interface IImageBuilder
	{
		void CreateImageFromFileList(string imageFilePath, List<string> fileList, string volumeLabel, string partNumber, float versionNumber, IProgress<ITransferProgress> progress, ITelemetryClient telemetry = null);
	}
}
