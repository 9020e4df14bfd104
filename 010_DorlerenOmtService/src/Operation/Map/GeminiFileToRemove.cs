/*
 * Plain holder naming a file, its part number and its size in bytes.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    public class GeminiFileToRemove
    {
        public string FileName { get; set; }
        public string PartNumber { get; set; }
        public long SizeInBytes { get; set; }
    }
}
