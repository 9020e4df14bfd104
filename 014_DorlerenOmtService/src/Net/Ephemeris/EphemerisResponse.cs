/*
 * Holds the ephemeris bytes delivered to the caller.
 */
namespace Dorleren.Omt.Service.Net.Ephemeris
{
    public class EphemerisResponse
    {
        public byte[] Data { get; set; }
    }
}
