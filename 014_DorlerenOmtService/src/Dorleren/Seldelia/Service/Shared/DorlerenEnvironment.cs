/*
 * Lists four environments; Production is value zero and so the enum default.
 */
namespace Dorleren.Omt.Service.Shared
{
    public enum DorlerenEnvironment
    {
        Production,
        Stage,
        Test,
        Demo
    }
}
