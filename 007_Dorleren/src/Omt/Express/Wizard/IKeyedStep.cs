/*
 * Pairs a wizard step with a string key that identifies it.
 */
namespace Dorleren.Omt.Express.Wizard
{
    public interface IKeyedStep<out T> where T : class
    {
        string Key { get; }
        T Step { get; }
    }
}
