/*
 * Returns a list of MigratoryDevice entries as a data contract. The constructor normalizes its
 * input into a list, and the Devices property hands out a read-only view of that list.
 */
#region Imports

using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Faults;

#endregion

namespace Dorleren.Omt.Service.Migration {
    [ DataContract ]
    public class GetMigratoryDevicesResponse : IExtensibleDataObject {

        #region Fields

        [ DataMember ( Order = 0, Name = "Devices" ) ]
        private readonly List<MigratoryDevice> m_devices;

        #endregion
        
        #region Properties

        public IReadOnlyList<MigratoryDevice> Devices {

            get { return m_devices.AsReadOnly(); }


        }

        #endregion
        
        #region IDataExtensionObject Implementation

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Constructors

        public GetMigratoryDevicesResponse(IEnumerable<MigratoryDevice> devices) {

            // A null argument becomes an empty sequence, so the field is set to a list after
            // construction.
            devices = devices ?? Enumerable.Empty<MigratoryDevice>();

            // A List argument is stored as-is rather than copied, so later changes the caller
            // makes to it show through Devices; any other sequence is copied with ToList.
            m_devices = devices as List<MigratoryDevice> ?? devices.ToList();

        }

        #endregion

    }
}
