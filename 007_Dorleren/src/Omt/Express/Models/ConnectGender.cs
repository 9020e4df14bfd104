namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Retrieved from the <see cref="ConnectUserProfile"/>
    /// </summary>
    public enum ConnectGender
    {
        Unknown,
        Female,
        Male,
    }
}
