using Dorleren.Omt.Device.DataTypes;
using Networking.Omt.Dto.Gemini;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Update
{
    /// <summary>
    /// Represents the information used with reporting on what completed Gemini updates have been installed.
    /// </summary>
    public class SetCompletedGeminiUpdatesRequest
    {
        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the list of installed Gemini sections.
        /// </summary>
        public IEnumerable<GeminiMapSection> Sections { get; set; }
    }
}
