/*
 * Carries a Locale string as a data contract. No constructor is declared, so Locale stays null
 * unless the caller assigns it.
 */
#region Imports

using System.Runtime.Serialization;

#endregion

namespace Dorleren.Omt.Service.Migration {
    [ DataContract ]
    public class GetMigratoryDeviceRequest : IExtensibleDataObject {

        #region Properties

        [ DataMember ( Order = 0, Name = "Locale" ) ]
        public string Locale { get; set; }
                        
        #endregion

        #region IDataExtensionObject Implementation

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

    }
}
