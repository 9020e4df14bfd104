/*
 * Identifies a known process by name, with Unknown as the default value.
 */
namespace Dorleren.Omt.Express.Util
{
    public enum AntProcessName
    {
        Unknown,
        AntAgent,
        VectorUpdater
    }
}
