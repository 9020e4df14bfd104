/*
 * Carries the arguments of a media service call as settable properties with no defaults, so each
 * stays null until a caller assigns it.
 */
namespace Dorleren.Omt.Service.Media
{
    using System.Collections.Generic;

    using Dorleren.Omt.Service.Device;
    using Dorleren.Omt.Service.Operation;

    public class MediaServiceRequest
    {
        private IDetailedDevice m_device;

        private List<OperationToken> m_tokens;

        private string m_localizedUnknownString;

        private List<string> m_defaultMediaFolders;

        public IDetailedDevice Device
        {
            get { return this.m_device; }
            set { this.m_device = value; }
        }

        public List<OperationToken> Tokens
        {
            get { return this.m_tokens; }
            set { this.m_tokens = value; }
        }

        public string LocalizedUnknownString
        {
            get { return this.m_localizedUnknownString; }
            set { this.m_localizedUnknownString = value; }
        }

        /// <summary>
        /// MediaService.GetMediaDirectoriesAsync reads these folders and adopts them as shared
        /// defaults only on the first request that supplies any.
        /// </summary>
        public List<string> DefaultMediaFolders
        {
            get { return this.m_defaultMediaFolders; }
            set { this.m_defaultMediaFolders = value; }
        }
    }
}
