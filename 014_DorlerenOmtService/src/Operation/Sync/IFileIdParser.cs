/*
 * Parses FIT or TCX files, returning a bool, and exposes the start time, ids and a nullable FIT
 * file type.
 */
namespace Dorleren.Omt.Service.Operation.Sync
{
	using Dynastream.Fit;

	public interface IFileIdParser
    {
		string StartTime { get; }

		string ConnectCalendarDate { get; }

		string ConnectFileId { get; }

	    File? FileType { get; }

		bool ParseFitFile(string path);

	    bool ParseTcxFile(string path);
    }
}
