namespace Networking
{
    /// <summary>
    /// The maker's server environment that the clients talk to.
    /// </summary>
    public enum DorlerenEnvironment
    {
        PROD,
        INT,
        SIT,
        UAT,
        CHINAPROD,
        CHINAINT,
        CHINATEST
    }
}
