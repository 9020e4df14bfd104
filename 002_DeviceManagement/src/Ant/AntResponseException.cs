/*
 * Two IOException subclasses carry ANT-FS failures. AntResponseException keeps the response code
 * and builds a labelled message. AntCommandPipeResponseException reads a reason byte from the
 * transfer data. Because both derive from IOException, a catch of IOException also catches them.
 */
using System.IO;
using System.Linq;
using System.Text;
using ANT_Managed_Library.ANTFS;

namespace DeviceManagement.Ant
{
    /// <summary>
    /// Exception that encapsulates responses from the ANT-FS device. 
    /// </summary>
    public class AntResponseException : IOException
    {
        /// <summary>
        /// The response code from the ANT-FS device. 
        /// </summary>
	    public ANTFS_HostChannel.Response Code { get; }

        /// <summary>
        /// Internal callers pass a whole response, but only its Code is kept.
        /// </summary>
        internal AntResponseException(string message, uint deviceId, CommandPipeMsg? commandId, AntResponse response)
            : base(BuildMessage(message, deviceId, commandId, response.Code))
        {
            Code = response.Code;
        }
        
        /// <summary>
        /// The message as the caller has already written it.
        /// </summary>
        public AntResponseException(string message, ANTFS_HostChannel.Response code) : base(message)
        {
            Code = code;
        }

        /// <summary>
        /// Example: ("Upload failed", 7, null, code) gives "Upload failed DeviceId: 7 CommandId:
        /// Response: &lt;code&gt; ". A null command id prints as nothing, and the text ends with a
        /// space.
        /// </summary>
        private static string BuildMessage(string message, uint deviceId, CommandPipeMsg? commandId, ANTFS_HostChannel.Response code)
        {
            var builder = new StringBuilder();
            builder.Append(message);
            builder.Append(" ");
            builder.Append($"DeviceId: {deviceId} ");
            builder.Append($"CommandId: {commandId} ");
            builder.Append($"Response: {code} ");

            return builder.ToString();
        }
    }

    /// <summary>
    /// Exception that encapsulates responses from the Command Pipe Protocol
    /// </summary>
    public class AntCommandPipeResponseException : IOException
    {
        internal AntCommandPipeResponseException(string message, uint deviceId, AntResponse response) : base(BuildMessage(message, deviceId, response))
        {
        }

        private static string BuildMessage(string message, uint deviceId, AntResponse response)
        {
            var builder = new StringBuilder();
            builder.Append(message);
            builder.Append(" ");
            
            // Find out what went wrong.
            var transferData = response.TransferData.ElementAtOrDefault(6);
            // Byte 6 of the transfer data holds the reason. Data shorter than seven bytes yields 0
            // (no error), which matches no case and reads as unknown.
            var messageReason = transferData switch
            {
                Constants.CommandPipeResponseFailed => "Command failed.",
                Constants.CommandPipeResponseRejected => "Command rejected.",
                Constants.CommandPipeResponseNotSupported => "Command not supported",
                _ => "Unknown response code"
            };
            
            builder.Append($"Response: {response.Code} ({messageReason}) [Device {deviceId}]");
            return builder.ToString();
        }
    }
}
