/*
 * Writes and reads objects as XML files with DataContractSerializer, optionally with extra known
 * types, where a null list means none. Deserialize lets failures propagate, while TryDeserialize
 * logs them and returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

using JetBrains.Annotations;

using NLog;

namespace Dorleren.Omt.Service.Shared.IO
{
    public class SerializationHelper : ISerializationHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        [UsedImplicitly]
        public void Serialize<T>([NotNull] T item, String fileName, List<Type> knownTypes = null)
        {
            // A null item writes nothing and returns quietly, despite the NotNull annotation,
            // leaving any existing file untouched.
            if (item == null)
            {
                return;
            }

            if (String.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("fileName cannot be empty.");
            }

            // FileMode.Create truncates an existing file before the new content is written.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                new DataContractSerializer(typeof(T), knownTypes ?? Enumerable.Empty<Type>()).WriteObject(stream, item);
            }
        }

        public T Deserialize<T>(String fileName, List<Type> knownTypes)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }

            // OpenOrCreate creates an empty file when none exists, so the error then comes from
            // reading an empty stream rather than from a missing file.
            using (var stream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
            {
                return (T)new DataContractSerializer(typeof(T), knownTypes ?? Enumerable.Empty<Type>()).ReadObject(stream);
            }
        }

        public Boolean TryDeserialize<T>(String fileName, out T result, List<Type> knownTypes = null)
        {
            // result stays default(T) on every false return.
            result = default(T);
            if (String.IsNullOrEmpty(fileName))
            {
                return false;
            }

            try
            {
                using (var stream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    // An empty file, including one just created by OpenOrCreate, is logged at Info
                    // level and returns false without invoking the serializer.
                    if (stream.Length == 0)
                    {
                        Logger.Info($"Unable to deserialize {fileName}. File is empty.");
                        return false;
                    }

                    var serializer = new DataContractSerializer(typeof(T), knownTypes ?? Enumerable.Empty<Type>());
                    result = (T)serializer.ReadObject(stream);
                }
            }
            catch (Exception e)
            {
                // Any exception, from opening or from reading, is logged as a warning and turned
                // into false.
                Logger.Warn(e, $"Unable to deserialize {fileName}.");
                return false;
            }

            return true;
        }
    }
}
