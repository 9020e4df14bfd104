using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using NLog;

namespace Dorleren.Omt.Service.Shared.IO
{
    /// <summary>
    /// Serializer that has built in deserailization to handle errors when reading a file on disk
    /// </summary>
    public class SerializationHelper : ISerializationHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Serialize an item to the disk
        /// </summary>
        /// <param name="item">The item to serialize</param>
        /// <param name="fileName">filename to write to</param>
        /// <param name="knownTypes">The datacontract types that are known to this serializer</param>
        public void Serialize<T>(T item, string fileName, List<Type> knownTypes = null)
        {
            // A null item writes nothing and leaves any existing file untouched.
            if (item == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("fileName cannot be empty.");
            }

            // FileMode.Create truncates an existing file before writing.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                DataContractSerializer serializer =
                    new DataContractSerializer(typeof(T), knownTypes ?? Enumerable.Empty<Type>());

                serializer.WriteObject(stream, item);
            }
        }

        /// <summary>
        /// Deserailize an item from disk
        /// </summary>
        /// <param name="fileName">file to deserialize</param>
        /// <param name="knownTypes">The datacontract types that are known to this serializer</param>
        /// <returns>instance of type T</returns>
        public T Deserialize<T>(string fileName, List<Type> knownTypes)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }

            // OpenOrCreate makes a missing file into a new empty one, which then fails to read as
            // XML and throws.
            using (var stream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T), knownTypes
                    ?? Enumerable.Empty<Type>());
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Attempts to read an persisted object from the local file system.
        /// </summary>
        public bool TryDeserialize<T>(string fileName, out T result, List<Type> knownTypes = null)
        {
            result = default(T);

            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            try
            {
                // A missing file is created empty here and reported as a failure by the length
                // check below, not by an exception.
                using (var stream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    // Empty files are reported at Info level instead of being passed to the
                    // serializer, which would throw.
                    if (stream.Length == 0)
                    {
                        Logger.Info("Unable to deserialize {0}. File is empty.", fileName);
                        return false;
                    }

                    var serializer = new DataContractSerializer(typeof(T), knownTypes ?? Enumerable.Empty<Type>());
                    result = (T)serializer.ReadObject(stream);
                }
            }
            catch (Exception e)
            {
                // Any read or parse error, including a locked or corrupt file, yields false with
                // result left at its default.
                Logger.Warn($"Unable to deserialize {fileName}.", e);
                return false;
            }

            return true;
        }
    }
}
