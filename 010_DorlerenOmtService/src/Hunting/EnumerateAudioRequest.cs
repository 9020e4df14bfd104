/*
 * Mutable settings for an audio enumeration: a target device, a software list and a default audio
 * name, none of them checked here.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Hunting
{
    /// <summary>
    /// Query settings for hunting audio.
    /// </summary>
    public class EnumerateAudioRequest
    {
        public IDetailedDevice Device { get; set; }
        public List<ISoftwareUpdate> Software { get; set; }
        public string DefaultAudioName { get; set; }
    }
}
