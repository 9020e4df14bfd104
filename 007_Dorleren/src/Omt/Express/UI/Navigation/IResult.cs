/*
 * A read-only covariant result holder; the ShowModal overloads return its value.
 */
namespace Dorleren.Omt.Express.UI.Navigation
{
    public interface IResult<out T>
    {
        T Result { get; }
    }
}
