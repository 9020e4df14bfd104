/*
 * Reads JSON files into objects and writes objects to files: a byte array as its raw bytes,
 * anything else as UTF-8 JSON, with the folder made first. Reading a missing file gives null.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Util
{
    /// <summary>
    /// Keeps objects in files: bytes as they are, anything else as JSON.
    /// </summary>
    public static class Serializer
    {
        public static async Task<T> ReadAsync<T>(string path) where T : class
        {
            if (!File.Exists(path))
            {
                return null;
            }

            using (var reader = new StreamReader(path, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
            }
        }

        public static async Task WriteAsync<T>(T obj, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var bytes = obj as byte[] ?? Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
            // FileMode.Create replaces any earlier content, and FileShare.None stops others from
            // opening the file while the write runs.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
            {
                await stream.WriteAsync(bytes, 0, bytes.Length);
            }
        }

        public static Task DeleteAsync(string path)
        {
            // File.Delete does not throw for a missing file.
            File.Delete(path);
            return Task.CompletedTask;
        }
    }
}
