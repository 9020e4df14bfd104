/*
 * Carries one DownloadPriority value as a data contract. It can be set through the constructor and
 * also changed afterwards.
 */
#region Imports

using System.Runtime.Serialization;

#endregion

namespace Dorleren.Omt.Service.Download {
    [ DataContract ]
    public class DownloadPriorityRequest : IExtensibleDataObject {

        #region Properties

        /// <summary>
        /// The wire name DownloadPriority differs from the property name Priority, so renaming the
        /// property leaves the message format unchanged.
        /// </summary>
        [ DataMember ( Order = 0, Name = "DownloadPriority" ) ]
        public DownloadPriority Priority { get; set; }
        
        #endregion

        #region IDataExtensionObject Implementation

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Constructors

        public DownloadPriorityRequest(DownloadPriority priority) {

            Priority = priority;

        }
        
        #endregion

    }
}
