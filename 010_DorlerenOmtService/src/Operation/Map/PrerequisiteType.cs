using System.Diagnostics.CodeAnalysis;

namespace Dorleren.Omt.Service.Operation.Map
{
  /// <summary>
  /// Every member has an explicit number, so reordering changes nothing stored by value.
  /// SmallerRegion, at 0, is also what an unset field holds. A new member takes 10.
  /// </summary>
  public enum PrerequisiteType
  {
    /*
    * Removing DataStore entries and files is not (currently) offered
    * to the user as an option for setting the resource maximum. Although the
    * DataStore values are still honored on the server the functionality is not
    * available to the user. Additionally, the files still exist, although,
    * Express will note the user preference to AOEM and they will likely begin
    * to manage those on the device renaming and clearing them to make the device
    * appear clean for new installs. Those two values will likely be removed when
    * removing the server-side code previously developed. The enum names can not
    * change, because garage instances have been saved to the DataStore.
    */

    [SuppressMessage ("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
    [SuppressMessage ("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
    SmallerRegion = 0,

    RemoveFiles = 1,

    RemoveMedia = 2,

    ConfirmInternal = 3,

    ConfirmSd = 4,

    InsertSd = 5,

    InvalidSdSize = 6,

    SdTooSmall = 7,

    SdTooLarge = 8,

    LockedSd = 9,
    CotRegionCard = 10,
    WirelessTransfer = 11,
    Locale_Prompt = 12
  }
}
