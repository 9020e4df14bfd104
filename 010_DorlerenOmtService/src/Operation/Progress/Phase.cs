using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Dorleren.Omt.Service.Operation.Progress
{
  /// <summary>
  /// Sequence of phases in a common operation life-cycle.
  /// </summary>
  [SuppressMessage ("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Design is correct.")]
  [DefaultValue (Phase.None)]
  public enum Phase
  {
    // Nothing has happened with this operation.
    None = 0,

    // Preparing for not-yet specified tasks.
    Preparing = 1,

    // Downloading necessary files. Downloading is permitted in
    // parallel with most everything else.
    Downloading = Preparing + 1,

    // Building custom images operation-specific images.
    Building = Preparing + 2,

    // Blocked waiting for a mutually-exclusive resource.
    Activating = 4,

    // The operation is backing-up user or un-installed items.
    Backup = Activating + 1,

    // The operation is deleting and moving existing content.
    Deleting = Activating + 2,

    // The operation is copying content to a place necessary
    // for the operation to complete.
    Copying = Activating + 3,

    // The operation is performing uploads or otherwise publication of content
    // to an external server.
    Uploading = Activating + 4,

    // The operation has a long operation left before it
    // completes that requires no operator attention.
    Finalizing = Activating + 5,

    // Operation is waiting for a finite resource before procedding
    WaitingForResource = Activating + 6,

    // Operation is waiting for another operation before proceeding
    WaitingForRequisiteOperations = Activating + 7,

    // Operation is waiting for the device to connect before proceeding
    WaitingForDeviceConnection = Activating + 8,

    // Building or installing a marine chart image.
    MarineChart
  }
}
