/*
 * Writes one FIT file at the stream's current position. The constructor writes a header with data
 * size 0, each Write appends records, and Close must come last. Close rewrites the header with the
 * real size, reads back the header and data to compute the file CRC, and appends that CRC. The
 * stream must allow seeking and reading.
 */
using System.IO;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Writes a FIT file to a seekable, readable stream: a 14-byte header, the definition and
    /// data records written, and on Close the data size, header CRC and file CRC.
    /// </summary>
    public class Encode
    {
        private readonly Stream stream;
        private readonly BinaryWriter writer;
        private readonly ProtocolVersion version;
        /// <summary>
        /// The last definition written for each local number decides whether a message needs a new
        /// one.
        /// </summary>
        private readonly MesgDefinition[] localMesgDefinitions = new MesgDefinition[Fit.MaxLocalMesgs];
        /// <summary>
        /// The header's position, so the file may follow other data in the stream.
        /// </summary>
        private readonly long start;

        public Encode(Stream fitDest, ProtocolVersion version)
        {
            stream = fitDest;
            this.version = version;
            // The writer leaves the caller's stream open.
            writer = new BinaryWriter(fitDest, Encoding.UTF8, true);
            start = fitDest.Position;
            WriteHeader(0);
        }

        public void Write(MesgDefinition mesgDefinition)
        {
            mesgDefinition.Write(writer);
            localMesgDefinitions[mesgDefinition.LocalMesgNum] = mesgDefinition;
        }

        /// <summary>Writes a data record; a definition that does not fit the message is written first.</summary>
        public void Write(Mesg mesg)
        {
            var definition = localMesgDefinitions[mesg.LocalNum];
            // A message is written with a new definition when its slot is empty or the stored
            // definition does not support it.
            if (definition == null || !definition.Supports(mesg))
            {
                definition = new MesgDefinition(mesg);
                Write(definition);
            }
            writer.Write(mesg.LocalNum);
            foreach (var fieldDefinition in definition.Fields)
            {
                // A field the message lacks is written as an empty field, which Write pads with
                // invalid values.
                var field = mesg.GetField(fieldDefinition.Num) ?? new Field(fieldDefinition.Num, fieldDefinition.Type);
                field.Write(writer, fieldDefinition.Size);
            }
            foreach (var fieldDefinition in definition.DeveloperFields)
            {
                var field = mesg.DeveloperFields.Find(f => f.Num == fieldDefinition.Num && f.DeveloperDataIndex == fieldDefinition.DeveloperDataIndex)
                    ?? new DeveloperField(fieldDefinition.DeveloperDataIndex, fieldDefinition.Num, Fit.Byte, "", 1, 0, "");
                field.Write(writer, fieldDefinition.Size);
            }
        }

        /// <summary>Completes the header and appends the file CRC.</summary>
        public void Close()
        {
            writer.Flush();
            long end = stream.Position;
            stream.Position = start;
            // The data size excludes the 14-byte header: 114 bytes written gives 100.
            WriteHeader((uint)(end - start - Fit.HeaderWithCRCSize));
            writer.Flush();
            stream.Position = start;
            ushort crc = 0;
            // The CRC covers header and data; reading them back leaves the stream at the end,
            // where the CRC is appended.
            for (long i = start; i < end; i++)
            {
                crc = CRC.Get16(crc, (byte)stream.ReadByte());
            }
            writer.Write(crc);
            writer.Flush();
        }

        private void WriteHeader(uint dataSize)
        {
            var header = new MemoryStream();
            using (var headerWriter = new BinaryWriter(header))
            {
                headerWriter.Write(Fit.HeaderWithCRCSize);
                headerWriter.Write((byte)version);
                headerWriter.Write(Fit.ProfileVersion);
                headerWriter.Write(dataSize);
                headerWriter.Write(Encoding.ASCII.GetBytes(".FIT"));
                headerWriter.Flush();
                headerWriter.Write(CRC.Get16(header.ToArray(), 12));
                writer.Write(header.ToArray());
            }
        }
    }
}
