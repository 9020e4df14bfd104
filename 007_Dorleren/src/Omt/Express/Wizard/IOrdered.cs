/*
 * Lets a step be marked, or checked, as the final one.
 */
namespace Dorleren.Omt.Express.Wizard
{
    public interface IOrdered
    {
        bool IsFinal { get; set; }
    }
}
