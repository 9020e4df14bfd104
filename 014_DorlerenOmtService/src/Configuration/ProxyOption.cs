/*
 * Proxy modes: off, automatic, or manually configured.
 */
namespace Dorleren.Omt.Service.Configuration
{
    public enum ProxyOption
    {
        Off,
        Auto,
        Manual
    }
}
