/*
 * Thirteen error categories; Generic is zero and so the default. The values are implicit, so
 * inserting a member shifts every later number.
 */
namespace Dorleren.Omt.Service.Subscription
{
  public enum ErrorType
  {
    Generic,
    Unauthorized,
    ActivityTracker,
    PartialUpload,
    CustomServer,
    ComputerTime,
    NotEnoughSpace,
    PartialDownload,
    TrueUp,
    ConsentUnknown,
    FatalError,
    DeviceUnplugged,
    AccessDenied
  }
}
