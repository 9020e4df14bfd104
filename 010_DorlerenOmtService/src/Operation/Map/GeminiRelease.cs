/*
 * Plain holder of a product group's name and code, with a major and a minor version number.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    public class GeminiRelease
    {
        public string ProductGroupName { get; set; }

        public string ProductGroupCode { get; set; }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }
    }
}
