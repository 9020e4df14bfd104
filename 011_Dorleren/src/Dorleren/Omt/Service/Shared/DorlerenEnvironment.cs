/*
 * Lists the deployment environments that the Environment override can select.
 */
namespace Dorleren.Omt.Service.Shared
{
    public enum DorlerenEnvironment
    {
        Production = 0,
        Stage = 1,
        Test = 2,
        Demo = 3
    }
}
