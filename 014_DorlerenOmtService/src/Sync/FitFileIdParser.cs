/*
 * Reads a FIT file from disk and takes the creation time and file type from its file id message.
 * The constructor does all the work. It opens the file and routes the decoder's message events
 * through a broadcaster to OnFileIdMesg. It decodes only after the stream passes both the FIT
 * header check and the integrity check. Both properties stay null when no file id message is
 * decoded, and if several are decoded the last one wins.
 */
using System.IO;
using Dynastream.Fit;
using NLog;

namespace Dorleren.Omt.Service.Sync
{
	public class FitFileIdParser
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public string StartTime { get; private set; }

		public Dynastream.Fit.File? FileType { get; private set; }

		public FitFileIdParser(string path)
		{
			if (path == null)
			{
				throw new System.ArgumentNullException("path");
			}

			// The file is opened for reading only and a missing file throws here; parse errors
			// are only logged.
			using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				ParseFitFile(stream);
			}
		}

		private void ParseFitFile(Stream fitSource)
		{
			var decode = new Decode();
			MesgBroadcaster mesgBroadcaster = new MesgBroadcaster();

			//Hook up delegates
			decode.MesgEvent += mesgBroadcaster.OnMesg;
			decode.MesgDefinitionEvent += mesgBroadcaster.OnMesgDefinition;
			mesgBroadcaster.FileIdMesgEvent += OnFileIdMesg;

			//Read
			try
			{
				bool isFit = decode.IsFIT(fitSource);
				bool integrity = decode.CheckIntegrity(fitSource);
				if (isFit && integrity)
				{
					decode.Read(fitSource);
				}
				else
				{
					Logger.Warn("FIT File Integrity Check Failed");
				}
			}
			catch (FitException ex)
			{
				Logger.Warn(ex, "ActivityFitParser failed to parse fit file.");
			}
		}

		private void OnFileIdMesg(object sender, MesgEventArgs e)
		{
			FileIdMesg myMesg = (FileIdMesg)e.mesg;
			Dynastream.Fit.DateTime time = myMesg.GetTimeCreated();
			// GetTimeStamp gives the raw FIT timestamp number, so StartTime holds that number as
			// text rather than a formatted date.
			StartTime = (time != null) ? time.GetTimeStamp().ToString() : null;
			FileType = myMesg.GetType();
		}
	}
}
