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
        Error
    }

    /// <summary>
    /// The GUID exchange asked of the device; its number is sent as the last operation parameter.
    /// </summary>
    public enum GuidExchangeOption : uint
    {
        MatchGuid = 0
    }
}
