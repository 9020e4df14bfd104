namespace Networking
{
    /// <summary>
    /// A dependency that may be missing: the container fills Value when T is registered in the
    /// current scope and leaves it null otherwise.
    /// </summary>
    public class Optional<T> where T : class
    {
        public Optional()
        {
        }

        public Optional(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
