/*
 * Where manifest content comes from: unspecified, or the one named source.
 */
namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public enum ManifestContentSource
    {
        Unspecified,
        Dorleren
    }
}
