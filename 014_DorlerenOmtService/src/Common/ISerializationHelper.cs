/*
 * Declares saving an object to a named file, loading it back, and a loading attempt that reports
 * failure through its return value instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Common
{
    public interface ISerializationHelper
    {
        void Serialize<T>(T item, string fileName, List<Type> knownTypes = null);

        T Deserialize<T>(string fileName, List<Type> knownTypes);

        bool TryDeserialize<T>(string fileName, out T result, List<Type> knownTypes = null);
    }
}
