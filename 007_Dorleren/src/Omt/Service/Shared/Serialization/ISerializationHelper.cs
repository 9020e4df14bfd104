using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Shared.Serialization
{
    /// <summary>
    /// Represents a class that handles serializing and deserializing objects.
    /// </summary>
    public interface ISerializationHelper
    {
        /// <summary>
        /// Serializes and object to a file.
        /// </summary>
        /// <typeparam name="T">The type of object to serialize.</typeparam>
        /// <param name="item">The item to serialize.</param>
        /// <param name="fileName">The file where the item will be serialized.</param>
        /// <param name="knownTypes">A list of types that may be serialized in the item's structure.</param>
        void Serialize<T>(T item, String fileName, List<Type> knownTypes = null);

        /// <summary>
        /// Deserializes an object from a file.
        /// </summary>
        /// <typeparam name="T">The type of object to deserialize.</typeparam>
        /// <param name="fileName">The file from which the item will be deserialized.</param>
        /// <param name="knownTypes">A list of types that may be found in the item's structure.</param>
        /// <returns>The deserialized object.</returns>
        T Deserialize<T>(String fileName, List<Type> knownTypes);

        /// <summary>
        /// Attempts to deserialize an item from a file.
        /// </summary>
        /// <typeparam name="T">The type of item to deserialize.</typeparam>
        /// <param name="fileName">The file from which the item will be deserialized.</param>
        /// <param name="result">The item that was deserialized or a default value if deserialization was not successful.</param>
        /// <param name="knownTypes">A list of types that may be found in the item's structure.</param>
        /// <returns>A value indicating whether or not the deserialization was successful.</returns>
        Boolean TryDeserialize<T>(String fileName, out T result, List<Type> knownTypes = null);
    }
}
