/*
 * Untyped key-value cache contract, so callers must cast what Get returns.
 */
namespace Dorleren.Omt.Service.Update.Cache
{
    public interface ICache
    {
        object Get(object key);

        void Put(object key, object value);
    }
}
