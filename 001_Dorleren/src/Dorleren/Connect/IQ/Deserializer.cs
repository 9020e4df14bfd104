using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dorleren.Connect.IQ.Serialization
{
    /// <summary>
    /// Reads what Serializer writes: an optional string table block and a data block, big-endian.
    /// The data block holds the values breadth first, so a container's items follow later in the
    /// block; they are put in place in the order they are read. Returns the top-level values.
    /// </summary>
    public static class Deserializer
    {
        public static IList<object> Deserialize(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            byte[] strings = new byte[0];
            byte[] data = null;
            using (var reader = new BinaryReader(new MemoryStream(bytes)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    uint sentinel = ReadUInt32(reader);
                    var block = reader.ReadBytes(ReadInt32(reader));
                    if (sentinel == Serializer.StringBlockSentinal)
                    {
                        strings = block;
                    }
                    else if (sentinel == Serializer.DataBlockSentinal)
                    {
                        data = block;
                    }
                    else
                    {
                        throw new ParseException("Unknown block sentinel: " + sentinel);
                    }
                }
            }

            if (data == null)
            {
                throw new ParseException("No data block");
            }

            var roots = new List<object>();
            // Where each value read next goes: a root, an array item, or a map key or value.
            var slots = new Queue<Action<object>>();
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    var value = ReadValue(reader, strings, slots);
                    if (slots.Count > 0 && !(value is PendingContainer))
                    {
                        slots.Dequeue()(value);
                    }
                    else if (value is PendingContainer container)
                    {
                        container.Place(slots, roots);
                    }
                    else
                    {
                        roots.Add(value);
                    }
                }
            }

            return roots;
        }

        /// <summary>A container read before its items: it takes its own slot, then queues theirs.</summary>
        private sealed class PendingContainer
        {
            public object Value;
            public Action<Queue<Action<object>>> QueueItemSlots;

            public void Place(Queue<Action<object>> slots, List<object> roots)
            {
                if (slots.Count > 0)
                {
                    slots.Dequeue()(Value);
                }
                else
                {
                    roots.Add(Value);
                }

                QueueItemSlots(slots);
            }
        }

        private static object ReadValue(BinaryReader reader, byte[] strings, Queue<Action<object>> slots)
        {
            byte type = reader.ReadByte();
            switch (type)
            {
                case Serializer.TypeNull:
                    return null;
                case Serializer.TypeInt:
                    return ReadInt32(reader);
                case Serializer.TypeFloat:
                    return BitConverter.ToSingle(ReadBigEndian(reader, 4), 0);
                case Serializer.TypeString:
                    return ReadString(strings, ReadInt32(reader));
                case Serializer.TypeBool:
                    return reader.ReadByte() != 0;
                case Serializer.TypeLong:
                    return BitConverter.ToInt64(ReadBigEndian(reader, 8), 0);
                case Serializer.TypeDouble:
                    return BitConverter.ToDouble(ReadBigEndian(reader, 8), 0);
                case Serializer.TypeArray:
                {
                    var list = new object[ReadInt32(reader)];
                    return new PendingContainer
                    {
                        Value = list,
                        QueueItemSlots = queue =>
                        {
                            for (int i = 0; i < list.Length; i++)
                            {
                                int index = i;
                                queue.Enqueue(item => list[index] = item);
                            }
                        }
                    };
                }
                case Serializer.TypeMap:
                {
                    int count = ReadInt32(reader);
                    var map = new Dictionary<object, object>();
                    return new PendingContainer
                    {
                        Value = map,
                        QueueItemSlots = queue =>
                        {
                            // Keys and values were written in pairs, key first.
                            for (int i = 0; i < count; i++)
                            {
                                object key = null;
                                queue.Enqueue(item => key = item);
                                queue.Enqueue(item => map[key] = item);
                            }
                        }
                    };
                }
                default:
                    throw new ParseException("Unsupported value type: " + type);
            }
        }

        private static string ReadString(byte[] strings, int offset)
        {
            // Each text is a big-endian length that counts the trailing zero byte, the UTF-8 bytes,
            // then the zero byte.
            int length = (strings[offset] << 8) | strings[offset + 1];
            return Encoding.UTF8.GetString(strings, offset + 2, length - 1);
        }

        private static int ReadInt32(BinaryReader reader) => BitConverter.ToInt32(ReadBigEndian(reader, 4), 0);

        private static uint ReadUInt32(BinaryReader reader) => BitConverter.ToUInt32(ReadBigEndian(reader, 4), 0);

        private static byte[] ReadBigEndian(BinaryReader reader, int count)
        {
            var bytes = reader.ReadBytes(count);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }

            return bytes;
        }
    }
}
