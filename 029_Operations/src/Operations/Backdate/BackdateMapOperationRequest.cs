namespace Operations.Backdate
{
    /// <summary>
    /// A request for starting a <see cref="BackdateMapOperation"/>
    /// </summary>
    /// <param name="AddProductKey">Add the Product key</param>
    /// <param name="AddLmuSubscription">Add the LMU subscription</param>
    public record BackdateMapOperationRequest(
        string RegionPartNumber,
        bool AddProductKey,
        bool AddLmuSubscription,
        string ProductGroup,
        string MapName);
}
