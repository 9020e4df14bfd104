/*
 * Wraps a single boolean, sent on the wire as ShouldStartAutomatically. The constructor sets it
 * once and the property only reads it.
 */
#region Imports

using System.Runtime.Serialization;

#endregion

namespace Dorleren.Omt.Service.Configuration {
    [ DataContract ]
    public class ServiceStartupRequest : IExtensibleDataObject {

        #region Fields

        /// <summary>
        /// On deserialization DataContractSerializer writes this private readonly field directly,
        /// so the value arrives even though the property has no setter.
        /// </summary>
        [ DataMember(Order = 0, Name = "ShouldStartAutomatically") ]
        private readonly bool m_shouldStartAutomatically;

        #endregion

        #region Properties

        public bool ShouldStartAutomatically { get { return m_shouldStartAutomatically; } }

        #endregion

        #region Constructors

        public ServiceStartupRequest(bool shouldStartAutomatically) {
            m_shouldStartAutomatically = shouldStartAutomatically;
        }

        #endregion

        #region IExtensibleDataObject impl

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

    }

}
