namespace DeviceManagement
{
    /// <summary>
    /// What the device answers when asked whether it holds the given account GUID.
    /// </summary>
    public enum GuidMatchStatus
    {
        Unset,
        Match,
        NoMatch,
        Unsupported,
        Error,
        // The pairing states of the account GUID that the Connect sign-in reads with StatusRead.
        PairingRequested,
        PairingAccepted,
        PairingRejected
    }

    /// <summary>
    /// The GUID exchange asked of the device; its number is sent as the last operation parameter.
    /// </summary>
    public enum GuidExchangeOption : uint
    {
        MatchGuid = 0,
        // The Connect sign-in's options: StatusRead reads the device's pairing state, PairingReject writes it.
        StatusRead = 1,
        PairingReject = 2
    }
}
