namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Retrieved from the <see cref="ConnectUserProfile"/>
    /// </summary>
    public enum WellnessUnitPreference
    {
        Unknown,
        Statute,
        StatuteUK,
        Metric,
    }
}
