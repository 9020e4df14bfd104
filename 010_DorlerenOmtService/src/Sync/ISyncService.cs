/*
 * Declares a session-bound WCF sync contract whose declared operations report failures as
 * ServiceFault, with known types letting the listed device and OAuth types be serialized where a
 * base type is declared.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Sync
{
    /// <summary>
    /// Interface for the device sync service
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    [ServiceKnownType(typeof (DorlerenDevice))]
    [ServiceKnownType(typeof (DetailedDevice))]
    [ServiceKnownType(typeof (Dorleren.Omt.Util.Net.OAuth.OAuthData))]
    public interface ISyncService
    {
        [OperationContract]
        [FaultContract(typeof (ServiceFault))]
        Task SetAutoSyncAsync(SyncDeviceRequest request);

        /// <summary>
        /// Declared faults reach clients as typed ServiceFault messages rather than generic faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (ServiceFault))]
        void Blackout(SyncBlackoutRequest request);

        /// <summary>
        /// Without OperationContract, this member is not exposed to WCF clients.
        /// </summary>
        Task<bool> InitAsync();
    }
}
