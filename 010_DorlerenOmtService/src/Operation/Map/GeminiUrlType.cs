/*
 * URL kinds; UrlTypeUnspecified is zero, the default when none is set.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
  public enum GeminiUrlType
  {
    UrlTypeUnspecified,
    Deliverable,
    Manifest,
    Package,
    PreviewImage,
    PreviewAudio
  }
}
