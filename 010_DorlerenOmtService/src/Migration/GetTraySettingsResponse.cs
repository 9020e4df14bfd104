/*
 * Returns two booleans, ShouldKeepRunning and then ShouldAutoLaunch in wire order. The constructor
 * sets both and the properties only read them.
 */
#region Imports

using System.Runtime.Serialization;
using System.ServiceModel;

using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Faults;

#endregion

namespace Dorleren.Omt.Service.Migration {
    [ DataContract ]
    public class GetTraySettingsResponse : IExtensibleDataObject {

        #region Fields

        /// <summary>
        /// The false initializers matter only for constructor-created objects, and the constructor
        /// overwrites them anyway. The serializer skips initializers, but a member absent from the
        /// message still leaves the field at false, the type default.
        /// </summary>
        [ DataMember ( Order = 0, Name = "ShouldKeepRunning" ) ]
        private bool m_shouldKeepRunning = false;

        [ DataMember ( Order = 1, Name = "ShouldAutoLaunch" ) ]
        private bool m_shouldAutoLaunch = false;

        #endregion
        
        #region Properties

        public bool ShouldKeepRunning {

            get { return m_shouldKeepRunning; }


        }

        public bool ShouldAutoLaunch {

            get { return m_shouldAutoLaunch; }


        }

        #endregion
        
        #region IDataExtensionObject Implementation

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Constructors

        public GetTraySettingsResponse(bool shouldKeepRunning, bool shouldAutoLaunch) {

            m_shouldKeepRunning = shouldKeepRunning;
            m_shouldAutoLaunch = shouldAutoLaunch;

        }

        #endregion

    }
}
