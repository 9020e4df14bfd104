/*
 * Reads identifying fields from an activity file, either a FIT file decoded with the Dynastream
 * FIT SDK or a TCX XML document, and exposes them as properties. ParseFitFile connects a decoder
 * to a message broadcaster so that the file_id message reaches OnFileIdMesg, which sets StartTime,
 * FileType, ConnectCalendarDate and ConnectFileId. ParseTcxFile follows Activities, Activity and
 * Id, and sets only StartTime and FileType. Properties are never reset between calls, so values
 * from an earlier parse remain when a later parse fails or sets fewer of them.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Dynastream.Fit;
using Dorleren.Omt.Util.Xml.Linq;
using NLog;

namespace Dorleren.Omt.Service.Operation.Sync
{
    public class FileIdParser : IFileIdParser
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds the FIT creation timestamp value as text, or the raw TCX Id text, so its format
        /// depends on which parser set it.
        /// </summary>
        public string StartTime { get; private set; }
        public string ConnectCalendarDate { get; private set; }
        public string ConnectFileId { get; private set; }

        #region FIT Specific Parsing

        /// <summary>
        /// Null until a parse sets it, or when the FIT file_id message has no type.
        /// </summary>
        public Dynastream.Fit.File? FileType { get; private set; }

        public bool ParseFitFile(string path)
        {
            var isValid = true;
            // Failures opening the file, such as a missing path, are not caught here and reach the
            // caller, unlike decode errors.
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var decode = new Decode();
                var mesgBroadcaster = new MesgBroadcaster();
                // The decoder raises generic messages, and the broadcaster turns them into typed
                // events; this is how OnFileIdMesg receives a FileIdMesg.
                decode.MesgEvent += mesgBroadcaster.OnMesg;
                decode.MesgDefinitionEvent += mesgBroadcaster.OnMesgDefinition;
                mesgBroadcaster.FileIdMesgEvent += OnFileIdMesg;

                try
                {
                    // Both the header check and the integrity check must pass before decoding; if
                    // either fails, the method returns false without reading any messages.
                    if (decode.IsFIT(fs) && decode.CheckIntegrity(fs))
                    {
                        // OnFileIdMesg runs during Read. True is still returned if the file has no
                        // file_id message, and the properties keep their earlier values.
                        decode.Read(fs);
                    }
                    else
                    {
                        Logger.Warn("FIT File Integrity Check Failed");
                        isValid = false;
                    }
                }
                catch (FitException exception)
                {
                    Logger.Warn(exception, "FileIdParser failed to parse fit file.");
                    isValid = false;
                }

                // Detaching runs after a successful decode or a caught FitException; any other
                // exception skips it and propagates.
                mesgBroadcaster.FileIdMesgEvent -= OnFileIdMesg;
                decode.MesgDefinitionEvent -= mesgBroadcaster.OnMesgDefinition;
                decode.MesgEvent -= mesgBroadcaster.OnMesg;
            }

            return isValid;
        }

        #endregion

        #region TCX Specific Parsing

        /// <summary>
        /// Reads the activity id from a Training Center (tcx) file.
        /// </summary>
        /// <param name="path">Path to the TCX file to be parsed.</param>
        /// <returns>true if successful, false otherwise.</returns>
        public bool ParseTcxFile(string path)
        {
            XElement root;

            try
            {
                // Any load failure, whether a missing file or malformed XML, is logged and
                // reported as false.
                root = XElement.Load(path);
            }
            catch (Exception exception)
            {
                Logger.Warn(exception, "FileIdParser failed to parse tcx file.");
                return false;
            }

            // load root and look for required elements.
            var activities = root.ElementAnyNS("Activities");

            if (activities == null)
            {
                Logger.Warn("FileIdParser failed to parse tcx file. No Activities");
                return false;
            }

            var activity = activities.ElementAnyNS("Activity");

            if (activity == null)
            {
                Logger.Warn("FileIdParser failed to parse tcx file. No Activity");
                return false;
            }

            var id = activity.ElementAnyNS("Id");

            if (id == null)
            {
                Logger.Warn("FileIdParser failed to parse tcx file. No Id");
                return false;
            }

            // The TCX schema types the activity Id as a dateTime, so it is stored as StartTime
            // without parsing; ConnectCalendarDate and ConnectFileId are left as they were.
            string activityIdValue = id.Value;

            if (!string.IsNullOrWhiteSpace(activityIdValue))
            {
                StartTime = activityIdValue;
                FileType = Dynastream.Fit.File.Activity;
                return true;
            }

            // An empty or whitespace Id fails without logging anything.
            return false;
        }

        #endregion

        // Called by the broadcaster when the decoder has parsed the file_id mesg
        private void OnFileIdMesg(object sender, MesgEventArgs e)
        {
            // The cast depends on this handler being attached only to FileIdMesgEvent.
            var packet = (FileIdMesg) e.mesg;
            StartTime = packet.GetTimeCreated()?.GetTimeStamp().ToString();
            FileType = packet.GetType();

            // The format gives the day, abbreviated month name and four-digit year, then the time
            // with five fractional digits after a colon. The month name follows the current
            // culture, and the value is null when time_created is absent.
            ConnectCalendarDate = packet.GetTimeCreated()?.GetDateTime().ToString("dd-MMM-yyyy HH:mm:ss:fffff");
            ConnectFileId = GetFileId(packet);
        }

        /// <summary>
        /// This method takes a FileIDMesg and parses out connect specific fields used as keys
        /// for potential mesg's being periodically uploaded from the device
        /// </summary>
        /// <param name="fileIdMesg">Mesg for a file being uploaded to connect</param>
        /// <returns>A hyphen delimited String of concatenated fileIDMsg fields</returns>
        private string GetFileId(FileIdMesg fileIdMesg)
        {
            // Fields 1, 2, 3, 4, timestamp 5 and type Activity give "1-2-3-4-5-Activity". A null
            // field appends nothing, leaving an empty slot such as "1--3", except the timestamp,
            // which becomes 0.
            var str = new StringBuilder();
            str.Append(fileIdMesg.GetManufacturer());
            str.Append("-");
            str.Append(fileIdMesg.GetDorlerenProduct());
            str.Append("-");
            str.Append(fileIdMesg.GetSerialNumber());
            str.Append("-");
            str.Append(fileIdMesg.GetNumber());
            str.Append("-");
            str.Append(fileIdMesg.GetTimeCreated()?.GetTimeStamp() ?? 0);
            str.Append("-");
            str.Append(fileIdMesg.GetType());

            return str.ToString();
        }
    }
}
