namespace Networking
{
    /// <summary>
    /// The maker's server environment that the clients talk to. The callers name the same
    /// environments in two ways (PROD or Production, UAT or Stage, CHINAPROD or China/Asia, ...):
    /// each pair is one value. None is production with no environment chosen.
    /// </summary>
    public enum DorlerenEnvironment
    {
        PROD = 0,
        None = PROD,
        Production = PROD,
        INT = 1,
        Test = INT,
        SIT = 2,
        UAT = 3,
        Stage = UAT,
        CHINAPROD = 4,
        China = CHINAPROD,
        Asia = CHINAPROD,
        CHINAINT = 5,
        CHINATEST = 6,
        AsiaTest = CHINATEST
    }
}
