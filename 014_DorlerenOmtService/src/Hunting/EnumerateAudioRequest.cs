/*
 * Mutable client input for starting an enumeration; only Device is required, and Software may be
 * null.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Hunting
{
    public class EnumerateAudioRequest
    {
        public IDetailedDevice Device { get; set; }
        public List<ISoftwareUpdate> Software { get; set; }
        public string DefaultAudioName { get; set; }
    }
}
