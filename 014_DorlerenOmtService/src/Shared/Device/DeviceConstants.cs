/*
 * Shared constants used across the service. They cover a device-relative flag file path, map data
 * type names, a part number, directory names, data store ids, registration and OAuth setting keys,
 * and an expiration measured in days.
 */
namespace Dorleren.Omt.Service.Shared.Device
{
    public static class DeviceConstants
    {
        /// <summary>
        /// Verbatim string, so the backslash is kept literally as a Windows path separator.
        /// </summary>
        public const string MapPreviouslyInstalledFileFlag = @"Dorleren\gmappupdate.gsd";

        public const string NMapsDataType = "NMaps";
        public const string SuppMapsDataType = "SupplementalMaps";
        public const string SuppMaps1DataType = "SupplementalMaps1";
        public const string Nuvi500TopoMapPart = "006-D2047-00";

        public const string DemoDir = "Demo";
        public const string TutorialsDir = "Tutorials";

        public const string DeviceRepositoryDataStoreId = "Dorleren.Omt.Express.Repositories.DeviceRepository";

		public const string RegistrationEmailKey = "RegistrationEmail";
		public const string RegistrationUserNameKey = "RegistrationUserName";

		/// <summary>
		/// These are key names under which OAuth token fields are stored, not the token values
		/// themselves.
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
        /// A plain int count of days, not a TimeSpan.
        /// </summary>
        public const int AoemXmlExpirationDays = 1;

        public const string CompletedUpdatesDataStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates";
    }
}
