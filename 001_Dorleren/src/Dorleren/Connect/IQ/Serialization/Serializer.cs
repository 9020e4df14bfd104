/*
 * Turns a tree of primitives, strings, lists and maps into a big-endian byte image made of an
 * optional string block followed by a data block. Serialize creates a private instance whose
 * SerializeObject drains a queue, passing each item to Write, which picks an Add method by runtime
 * type. Lists and maps write only their type code and count, then enqueue their children, so the
 * data block is laid out breadth-first rather than nested. Strings go into a separate deduplicated
 * pool, and the data block stores only each string's offset into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using MiscUtil.Conversion;
using MiscUtil.IO;

namespace Dorleren.Connect.IQ.Serialization
{
    public class Serializer : IDisposable
    {
        /// <summary>
        /// Receives each value's type code and payload, in queue order.
        /// </summary>
        private readonly EndianBinaryWriter m_dataWriter;

        public const uint DataBlockSentinal = 3665484410;

        /// <summary>
        /// Items waiting to be written; containers append their children here while the loop drains
        /// it.
        /// </summary>
        private readonly Queue<object> m_serialQueue = new Queue<object>();
        private readonly EndianBinaryWriter m_stringWriter;

        public const uint StringBlockSentinal = 2882382797;

        /// <summary>
        /// Maps each distinct string to its byte offset in the string pool, so a repeated string is
        /// stored once.
        /// </summary>
        private readonly Dictionary<string, int> m_stringOffsets = new Dictionary<string, int>();

        public const byte TypeNull = 0;
        public const byte TypeInt = 1;
        public const byte TypeFloat = 2;
        public const byte TypeString = 3;
        public const byte TypeArray = 5;
        public const byte TypeBool = 9;
        public const byte TypeMap = 11;
        public const byte TypeLong = 14;
        public const byte TypeDouble = 15;

        public static byte[] Serialize(object obj)
        {
            // A new instance per call keeps the queue, pool and offsets from carrying over between
            // calls; disposing it closes both writers.
            using (var serializer = new Serializer())
            {
                return serializer.SerializeObject(obj);
            }
        }

        private Serializer()
        {
            m_dataWriter = new EndianBinaryWriter(Endianness.BigEndian, new MemoryStream());
            m_stringWriter = new EndianBinaryWriter(Endianness.BigEndian, new MemoryStream());
        }

        public void Dispose()
        {
            m_dataWriter.Dispose();
            m_stringWriter.Dispose();
        }

        private byte[] SerializeObject(object obj)
        {
            m_serialQueue.Enqueue(obj);

            // For [1, [2]] the data is Array 2, Int 1, Array 1, Int 2, because the inner list's
            // element is queued behind everything already pending.
            while (m_serialQueue.Count > 0)
            {
                var item = m_serialQueue.Dequeue();

                Debug.WriteLine(item);
                Write(item);
            }

            using (var writer = new EndianBinaryWriter(Endianness.BigEndian, new MemoryStream()))
            {
                var stringsData = (MemoryStream) m_stringWriter.BaseStream;
                // The string block is emitted only when at least one string was written; the data
                // block always is, even for a lone null (one byte).
                if (stringsData.Length > 0)
                {
                    writer.Write(StringBlockSentinal);
                    // Each block is its sentinel, then its byte length as an int, then the bytes;
                    // the length excludes the sentinel and length fields.
                    writer.Write((int) stringsData.Length);
                    writer.Write(stringsData.ToArray());
                }

                var data = (MemoryStream) m_dataWriter.BaseStream;
                writer.Write(DataBlockSentinal);
                writer.Write((int) data.Length);
                writer.Write(data.ToArray());

                return ((MemoryStream) writer.BaseStream).ToArray();
            }
        }

        private void AddBool(bool value)
        {
            m_dataWriter.Write(TypeBool);
            m_dataWriter.Write(value ? (byte) 1 : (byte) 0);
        }

        private void AddDouble(double value)
        {
            m_dataWriter.Write(TypeDouble);
            m_dataWriter.Write(value);
        }

        private void AddLong(long value)
        {
            m_dataWriter.Write(TypeLong);
            m_dataWriter.Write(value);
        }

        private void AddInt(int value)
        {
            m_dataWriter.Write(TypeInt);
            m_dataWriter.Write(value);
        }

        private void AddFloat(float value)
        {
            m_dataWriter.Write(TypeFloat);
            m_dataWriter.Write(value);
        }

        private void AddString(string value)
        {
            int offset;
            if (!m_stringOffsets.TryGetValue(value, out offset))
            {
                // Offsets count from the start of the pool bytes, not the block header: "hi"
                // written first sits at 0 as length 3, 'h', 'i', 0, so the next new string starts
                // at 5.
                offset = (int) m_stringWriter.BaseStream.Length;
                m_stringOffsets[value] = offset;

                var encoded = System.Text.Encoding.UTF8.GetBytes(value);
                // The stored length counts the UTF-8 bytes plus the trailing zero and is written
                // as a short.
                m_stringWriter.Write((short) (encoded.Length + 1));
                m_stringWriter.Write(encoded);
                m_stringWriter.Write((byte) 0);
            }

            m_dataWriter.Write(TypeString);
            m_dataWriter.Write(offset);
        }

        private void AddDictionary(IDictionary dictionary)
        {
            m_dataWriter.Write(TypeMap);
            m_dataWriter.Write(dictionary.Count);
            // Keys and values are queued in pairs, key first, in the dictionary's enumeration
            // order.
            foreach (DictionaryEntry item in dictionary)
            {
                m_serialQueue.Enqueue(item.Key);
                m_serialQueue.Enqueue(item.Value);
            }
        }

        private void AddList(IList items)
        {
            m_dataWriter.Write(TypeArray);
            m_dataWriter.Write(items.Count);
            foreach (var item in items)
            {
                m_serialQueue.Enqueue(item);
            }
        }

        private void Write(object obj)
        {
            // Order matters only for boxed types; a null item is written as the null type
            // code alone.
            if (obj == null)
            {
                m_dataWriter.Write(TypeNull);
            }
            else if (obj is bool)
            {
                AddBool(Convert.ToBoolean(obj));
            }
            else if (obj is int)
            {
                AddInt(Convert.ToInt32(obj));
            }
            else if (obj is float)
            {
                AddFloat(Convert.ToSingle(obj));
            }
            else if (obj is double)
            {
                AddDouble(Convert.ToDouble(obj));
            }
            else if (obj is long)
            {
                AddLong(Convert.ToInt64(obj));
            }
            else if (obj is string)
            {
                AddString(obj as string);
            }
            else if (obj is IDictionary)
            {
                // IDictionary is tested before IList, so an object implementing both is written as
                // a map.
                AddDictionary(obj as IDictionary);
            }
            else if (obj is IList)
            {
                AddList(obj as IList);
            }
            else
            {
                // An unsupported item aborts the whole call, and no partial output is returned.
                throw new ParseException("Unsupported object type: " + obj.GetType());
            }
        }
    }
}
