namespace Dorleren.Omt.Service.Operation.Software
{
  /// <summary>
  /// Only Complete means done. Every other value needs a user decision or a restart before the
  /// update can finish. Complete is 0, the default.
  /// </summary>
  public enum UpdateSoftwareStatus
  {
    /// <summary>
    /// The update has successfully completed.
    /// </summary>
    Complete,

    /// <summary>
    /// The user must confirm that activity data will be removed from the device.
    /// </summary>
    ConfirmActivityDelete,

    /// <summary>
    /// The user must confirm active map removal from the golf unit.
    /// </summary>
    ConfirmGolfMapUpdate,

    /// <summary>
    /// The updated golf software does not include the map(s) currently installed.
    /// </summary>
    ConfirmGolfLossOfRegion,

    /// <summary>
    /// OMT cannot complete the update without a device user physically restarting the device.
    /// </summary>
    DeviceRestartRequired,
  }
}
