namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Retrieved from the <see cref="ConnectUserProfile"/>
    /// </summary>
    public enum WellnessTimeFormat
    {
        Unknown,
        Twelve,
        TwentyFour,
    }
}
