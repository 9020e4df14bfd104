/*
 * Two true-up error kinds; CheckBack is zero and TrueUp is one.
 */
namespace Dorleren.Omt.Service.Sync
{
  public enum TrueUpErrorType
  {
    CheckBack,
    TrueUp
  }
}
