using System.Collections.Generic;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Media
{
    /// <summary>
    /// Holds metadata for a media directory update request.
    /// </summary>
    public class UpdateDirectoriesRequest
    {
        /// <summary>
        /// Plain holders with no validation; both can be null until set.
        /// </summary>
        private IDetailedDevice m_device;
        private List<string> m_directories;

        /// <summary>
        /// The device that is to be updated.
        /// </summary>
        public IDetailedDevice Device
        {
            get{ return m_device; }
            set{ m_device = value; }
        }

        /// <summary>
        /// The directories that are to be updated.
        /// </summary>
        public List<string> Directories
        {
            get { return m_directories; }
            // Stored by reference, so later changes by the caller show up here.
            set { m_directories = value; }
        }
    }
}
