/*
 * Reads a FIT file and returns the true-up time carried by its callback delay message. The decoder
 * forwards messages to a broadcaster, and the broadcaster's callback delay event writes the
 * instance field that the public method returns after decoding.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Dynastream.Fit;

using NLog;


namespace Dorleren.Omt.Service.Util
{
	public class FitParsingUtil : IFitParsingUtil
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Contains a truetup date when file is being parsed
		/// </summary>
		private System.DateTime m_trueUpTime;
		public System.DateTime ParseAdjustmentFile(string fitPath)
		{
			using (var fileStream = new FileStream(fitPath, FileMode.Open, FileAccess.Read))
			{
				return ParseAdjustmentFile(fileStream);
			}
		}

		/// <summary>
		/// The field is not reset here. A file with no such message returns the value left by an
		/// earlier parse on this instance, or default DateTime if there was none.
		/// </summary>
		public System.DateTime ParseAdjustmentFile(Stream fitSource)
		{
			ParseFitFile(fitSource);
			return m_trueUpTime;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ported code")]
		private void ParseFitFile(Stream fitSource)
		{
			Decode decode = new Decode();
			MesgBroadcaster mesgBroadcaster = new MesgBroadcaster();

			decode.MesgEvent += mesgBroadcaster.OnMesg;
			decode.MesgDefinitionEvent += mesgBroadcaster.OnMesgDefinition;

			// Connect to CallBackDelay messages
			mesgBroadcaster.CallbackDelayMesgEvent += OnCallbackDelayMesg;

			try
			{
				if (decode.IsFIT(fitSource) && decode.CheckIntegrity(fitSource))
				{
					decode.Read(fitSource);
				}
				else
				{
					// This IOException is not a FitException, so it passes the catch below without
					// being logged.
					throw new IOException("FIT File Integrity Check Failed");
				}
			}
			catch (FitException e)
			{
				Logger.Warn(e, "FitParsingUtil failed to parse fit file.");
				throw;
			}
		}

		/// <summary>
		/// MeesageEventHandler for Callback Delay
		/// </summary>
		private void OnCallbackDelayMesg(object sender, MesgEventArgs e)
		{
			var callbackDelayMesg = e?.mesg as CallbackDelayMesg;

			var trueup = callbackDelayMesg?.GetTrueUpTime();
			if (trueup != null)
			{
				m_trueUpTime = trueup.GetDateTime();
			}
		}
	}
}
