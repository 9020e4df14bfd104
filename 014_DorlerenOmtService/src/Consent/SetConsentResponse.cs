/*
 * Result of a consent update: a success flag plus the raw REST response.
 */
using RestSharp;
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Consent
{
    public record SetConsentResponse(bool Success, RestResponse Response);
}
