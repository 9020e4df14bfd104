/*
 * Shared device constants: map data type names, a map part number, directory names, a data store
 * identifier, a registration key, OAuth field keys and an expiration count.
 */
namespace Dorleren.Omt.Service.Shared.Device
{
  public static class DeviceConstants
  {
    /// <summary>
    /// The backslash is escaped, so the relative path is Dorleren\gmappupdate.gsd with a Windows
    /// separator.
    /// </summary>
    public const string MapPreviouslyInstalledFileFlag = "Dorleren\\gmappupdate.gsd";

    public const string NMapsDataType = "NMaps";
    public const string SuppMapsDataType = "SupplementalMaps";
    public const string SuppMaps1DataType = "SupplementalMaps1";

    public const string Nuvi500TopoMapPart = "006-D2047-00";

    public const string DemoDir = "Demo";

    public const string TutorialsDir = "Tutorials";

    /// <summary>
    /// The data store identifier is written as a full type-name string, so lookups must match it
    /// exactly.
    /// </summary>
    public const string DeviceRepositoryDataStoreId = "Dorleren.Omt.Express.Repositories.DeviceRepository";

    public const string RegistrationEmailKey = "RegistrationEmail";

    /// <summary>
    /// Lookup keys for OAuth token fields. Each string equals its constant's name, but lookups use
    /// only the string value, so renaming a constant keeps the existing keys.
    /// </summary>
    public const string ITOAuthAccessTokenKey = "ITOAuthAccessTokenKey";
    public const string ITOAuthTokenType = "ITOAuthTokenType";
    public const string ITOAuthExpiration = "ITOAuthExpiration";
    public const string ITOAuthRefreshToken = "ITOAuthRefreshToken";
    public const string ITOAuthScope = "ITOAuthScope";
    public const string ITOAuthEmail = "ITOAuthEmail";
    public const string ITOAuthCustomerId = "ITOAuthCustomerId";
    public const string ITOAuthMyDorlerenId = "ITOAuthMyDorlerenId";
    public const string ITOAuthLastLoginDate = "ITOAuthLastLoginDate";

    /// <summary>
    /// One, in days going by the constant's name.
    /// </summary>
    public const int AoemXmlExpirationDays = 1;
  }
}
