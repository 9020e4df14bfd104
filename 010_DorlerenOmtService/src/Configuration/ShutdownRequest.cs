/*
 * Wraps one boolean, ForceShutdown, as a data contract. The constructor is the only code that sets
 * it, and the property only reads it.
 */
#region Imports

using System.Runtime.Serialization;

#endregion

namespace Dorleren.Omt.Service.Configuration {
    [ DataContract ]
    public class ShutdownRequest : IExtensibleDataObject {

        #region Fields

        /// <summary>
        /// Order 0 and the explicit name fix the wire form, independent of the field's own name.
        /// </summary>
        [ DataMember ( Order = 0, Name = "ForceShutdown" ) ]
        private readonly bool m_forceShutdown;

        #endregion
        
        #region Properties

        public bool ForceShutdown { get { return m_forceShutdown; } }

        #endregion

        #region IDataExtensionObject Implementation

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Constructors

        public ShutdownRequest(bool forceShutdown) {

            m_forceShutdown = forceShutdown;

        }

        #endregion

    }
}
