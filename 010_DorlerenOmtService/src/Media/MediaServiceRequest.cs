using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Media
{
    /// <summary>
    /// Holds a metadata for a media service request.
    /// </summary>
    public class MediaServiceRequest
    {
        /// <summary>
        /// Plain holders with no validation; any of these fields can be null unless the caller sets
        /// them.
        /// </summary>
        private IDetailedDevice m_device;
        private List<OperationToken> m_tokens;
        private string m_localizedUnknownString;
        private List<string> m_defaultMediaFolders;

        /// <summary>
        /// The device that is to be used for the request.
        /// </summary>
        public IDetailedDevice Device
        {
            get{ return m_device; }
            set { m_device = value; }
        }

        /// <summary>
        /// Gets or sets the cancellation tokens for the media request.
        /// </summary>
        public List<OperationToken> Tokens
        {
            get{ return m_tokens; }
            set { m_tokens = value; }
        }
        
        /// <summary>
        /// A localized 'UNKNOWN' string.
        /// </summary>
        /// <remarks>
        /// Devices that are UTF-8 based often have this as the name of their scan/media folders. For those
        /// devices that support this they will have a <see cref="MtpProtocolDescriptorLocalization.UnknownText"/> in the
        /// appropriate language. This string is used to determine where an unknown media folder should go. If none is provided
        /// the service will try to guess.
        /// </remarks>
        public string LocalizedUnknownString
        {
            get { return m_localizedUnknownString; }
            set
            {
                // May be left null, in which case the service has to guess where unknown media
                // belongs, as the remarks above describe.
                m_localizedUnknownString = value;
            }
        }

        /// <summary>
        /// The default folders for media content.
        /// </summary>
        public List<string> DefaultMediaFolders
        {
            get { return m_defaultMediaFolders; }
            set
            {
                // The list is stored by reference, so later edits by the caller change this
                // request as well.
                m_defaultMediaFolders = value;
            }
        }
    }
}
