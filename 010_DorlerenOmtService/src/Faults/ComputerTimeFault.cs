/*
 * Empty fault type with no data; its type alone signals the condition.
 */
namespace Dorleren.Omt.Service.Faults
{
    public class ComputerTimeFault
    {

    }
}
