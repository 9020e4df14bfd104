/*
 * Serializes objects to files and reads them back; known types can be supplied for polymorphic
 * content.
 */
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Shared.IO
{
    public interface ISerializationHelper
    {
        void Serialize<T>(T item, string fileName, List<Type> knownTypes = null);
        T Deserialize<T>(string fileName, List<Type> knownTypes);
        /// <summary>
        /// Reports success through the return value instead of throwing.
        /// </summary>
        bool TryDeserialize<T>(string fileName, out T result, List<Type> knownTypes = null);
    }
}
