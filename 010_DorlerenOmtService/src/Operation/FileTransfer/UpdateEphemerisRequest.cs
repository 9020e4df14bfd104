/*
 * Carries a single IDevice as a data contract. No constructor is declared, so Device is null until
 * the caller sets it.
 */
#region Imports

using System.Runtime.Serialization;

using Dorleren.Omt.Device.DataTypes;

#endregion

namespace Dorleren.Omt.Service.Operation.FileTransfer {
    /// <summary>
    /// Device is typed as an interface, so only these two listed concrete types are known to the
    /// serializer for it; an instance of another implementing type would not be recognized.
    /// </summary>
    [ DataContract ]
    [ KnownType ( typeof(Dorleren.Omt.Service.Device.DetailedDevice) ) ]
    [ KnownType ( typeof(Dorleren.Omt.Device.DataTypes.DorlerenDevice) ) ]    
    public class UpdateEphemerisRequest : IExtensibleDataObject {

        #region Properties

        [ DataMember ( Order = 0, Name = "Device" ) ]
        public IDevice Device { get; set; }
                        
        #endregion

        #region IDataExtensionObject Implementation

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

    }
}
