/*
 * Wraps a single boolean, sent on the wire as WillStartAutomatically. The constructor fixes it and
 * the property exposes it read-only.
 */
#region Imports

using System.Runtime.Serialization;

#endregion

namespace Dorleren.Omt.Service.Configuration {
    [ DataContract ]
    public class ServiceStartupResponse : IExtensibleDataObject {

        #region Fields

        [ DataMember(Order = 0, Name = "WillStartAutomatically") ]
        private readonly bool m_willStartAutomatically;

        #endregion

        #region Properties

        public bool WillStartAutomatically { get { return m_willStartAutomatically; } }

        #endregion

        #region Constructors

        public ServiceStartupResponse( bool willStartAutomatically ) {
            m_willStartAutomatically = willStartAutomatically;
        }

        #endregion

        #region IExtensibleDataObject impl

        /// <summary>
        /// Members from a newer contract version that this type does not declare are kept here and
        /// written back out when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

    }

}
