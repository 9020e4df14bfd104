/*
 * Stores objects in files as DataContractSerializer XML and reads them back. knownTypes names
 * extra types the serializer must accept, and a null list becomes an empty sequence. Deserialize
 * lets any open or read error reach the caller. TryDeserialize catches those errors, logs them and
 * returns false, leaving result at its default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using NLog;

namespace Dorleren.Omt.Service.Common
{
    public class SerializationHelper : ISerializationHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void Serialize<T>(T item, string fileName, List<Type> knownTypes = null)
        {
            // A null item is silently ignored: no file is opened, so an existing file at that path
            // keeps its old contents.
            if (item == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("fileName cannot be empty.");
            }

            // FileMode.Create truncates an existing file, so its old contents are lost even if
            // WriteObject then throws.
            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                var serializer = new DataContractSerializer(typeof (T),
                    knownTypes ?? Enumerable.Empty<Type>());
                serializer.WriteObject(file, item);
            }
        }

        public T Deserialize<T>(string fileName, List<Type> knownTypes)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("File name cannot be empty.");
            }

            using (var file = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
            {
                var serializer = new DataContractSerializer(typeof (T), knownTypes ?? Enumerable.Empty<Type>());

                return (T)serializer.ReadObject(file);
            }
        }

        public bool TryDeserialize<T>(string fileName, out T result, List<Type> knownTypes = null)
        {
            // Assigned first so that every false return leaves result at its default, for example
            // null for a reference type or 0 for int.
            result = default(T);

            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            try
            {
                using (var file = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    // A zero-length file gets an Info log and a false return rather than reaching
                    // ReadObject.
                    if (file.Length == 0)
                    {
                        Logger.Info("Unable to deserialize {0}. File is empty.", fileName);
                        return false;
                    }

                    var serializer = new DataContractSerializer(typeof (T), knownTypes ?? Enumerable.Empty<Type>());
                    result = (T) serializer.ReadObject(file);
                }
            }
            catch (Exception e)
            {
                Logger.Warn(string.Format("Unable to deserialize {0}.", fileName), e);
                return false;
            }

            return true;
        }
    }
}
