/*
 * Plain holder naming a part number and its size in bytes.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    public class GeminiContentToReplace
    {
        public string PartNumber { get; set; }
        public long SizeInBytes { get; set; }
    }
}
