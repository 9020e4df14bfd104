/*
 * Downloads ephemeris files for a GPS chip from the GCS service as raw bytes, using a GET with
 * query parameters.
 */
using System.Threading.Tasks;
using RestSharp;

namespace Networking.GcsApi
{
    /// <summary>
    /// Satellite ephemeris files for a unit's GPS chip; the answer is the file's bytes.
    /// </summary>
    public interface IEphemeris
    {
        Task<byte[]> GetSonyEphemerisAsync(string softwareVersion, string modelIdentifier);

        Task<byte[]> GetMtkEphemerisAsync(string partNumber);
    }

    public class Ephemeris : ServiceClient, IEphemeris
    {
        /// <summary>
        /// May be null; `_unitId?.ToString()` then gives a null value instead of throwing.
        /// </summary>
        private readonly UnitId _unitId;

        /// <summary>
        /// The base URL is read from LegacyOverrides once, here, so a later change to the setting
        /// does not affect this instance.
        /// </summary>
        public Ephemeris(ClientInfo clientInfo, UnitId unitId = null)
            : base(LegacyOverrides.GcsBaseUrl, clientInfo)
        {
            _unitId = unitId;
        }

        /// <summary>
        /// Returns the response's RawBytes undeserialized; ConfigureAwait(false) keeps the
        /// continuation off the caller's context.
        /// </summary>
        public async Task<byte[]> GetSonyEphemerisAsync(string softwareVersion, string modelIdentifier) =>
            (await SendAsync(Method.Get, "ephemeris/sony", null, new (string, object)[] { ("unitId", _unitId?.ToString()), ("softwareVersion", softwareVersion), ("modelIdentifier", modelIdentifier) }).ConfigureAwait(false)).RawBytes;

        public async Task<byte[]> GetMtkEphemerisAsync(string partNumber) =>
            (await SendAsync(Method.Get, "ephemeris/mtk", null, new (string, object)[] { ("unitId", _unitId?.ToString()), ("partNumber", partNumber) }).ConfigureAwait(false)).RawBytes;
    }
}
