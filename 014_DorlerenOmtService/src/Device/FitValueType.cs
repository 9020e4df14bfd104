namespace Dorleren.Omt.Service.Device
{
    ///<summary>
    ///     Describes how to interpret the Value object in the
    ///     FitSetting object.
    ///</summary>
    public enum FitValueType
    {
        ///<summary>
        ///     Default. May indicate error.
        ///</summary>
        Unknown,

        ///<summary>
        ///     The Value object is a bool.
        ///</summary>
        Bool
    }
}
