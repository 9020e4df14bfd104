/*
 * Writes objects to files and reads them back with DataContractSerializer, accepting optional
 * known types so derived instances can round-trip. The reading side needs the same known types the
 * writer used. Serialize overwrites the target file, Deserialize lets errors reach the caller, and
 * TryDeserialize turns empty files and any exception into a logged false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using NLog;

namespace Dorleren.Omt.Service.Shared.Serialization
{
    /// <summary>
    /// Contract serializer helper class
    /// </summary>
    public class SerializationHelper : ISerializationHelper
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Serializes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="fileName">whole file path </param>
        /// <param name="knownTypes">an optional field for subclass collections.</param>
        public void Serialize<T>(T item, string fileName, List<Type> knownTypes = null)
        {
            // A null item returns quietly without opening or changing the file.
            if (item == null)
                return;

            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("fileName cannot be empty.");
            }

            // FileMode.Create truncates an existing file, so the previous contents are replaced.
            using (var writer = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                // A null knownTypes list is replaced by an empty sequence.
                var serializer = new DataContractSerializer(typeof (T), knownTypes ?? Enumerable.Empty<Type>());
                serializer.WriteObject(writer, item);
            }
        }

        public T Deserialize<T>(string fileName, List<Type> knownTypes)
        {
            // Unlike Serialize, a whitespace-only name passes this check and reaches FileStream.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }

            using (var reader = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
            {
                var serializer = new DataContractSerializer(typeof(T), knownTypes ?? Enumerable.Empty<Type>());
                return (T)serializer.ReadObject(reader);
            }
        }

        public bool TryDeserialize<T>(string fileName, out T result, List<System.Type> knownTypes = null)
        {
            // Assigned first so every false return leaves result at default(T); the later
            // assignment happens only after reading and casting succeed.
            result = default(T);

            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            try
            {
                using (var reader = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    // A zero-length file is reported as false with an Info log rather than left to
                    // fail inside the serializer.
                    if (reader.Length == 0)
                    {
                        Logger.Info("Unable to deserialize {0}. File is empty.", fileName);
                        return false;
                    }

                    var serializer = new DataContractSerializer(typeof(T), knownTypes ?? Enumerable.Empty<Type>());
                    result = (T)serializer.ReadObject(reader);
                }
            }
            catch (Exception ex)
            {
                // I/O, parse and cast failures all end here as a logged false.
                Logger.Warn(string.Format("Unable to deserialize {0}.", fileName), ex);
                return false;
            }

            return true;
        }
    }
}
