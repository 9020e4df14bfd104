/*
 * Carries one settable boolean, ShouldDownload, which the constructor also sets.
 */
#region Imports

using System.Runtime.Serialization;

#endregion

namespace Dorleren.Omt.Service.Update {
    [ DataContract ]
    public class SetBackgroundDownloadPermissionRequest : IExtensibleDataObject {

        #region Properties

        [ DataMember ( Order = 0, Name = "ShouldDownload" ) ]
        public bool ShouldDownload { get; set; }
        
        #endregion

        #region IDataExtensionObject Implementation

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// No parameterless constructor exists, and DataContractSerializer does not need one,
        /// because it creates instances without running constructors.
        /// </summary>
        public SetBackgroundDownloadPermissionRequest(bool shouldDownload) {

            ShouldDownload = shouldDownload;

        }

        #endregion

    }
}
