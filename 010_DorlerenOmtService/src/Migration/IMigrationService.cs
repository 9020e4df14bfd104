/*
 * Declares the migration operations a client can call over WCF. The contract requires a session,
 * so the binding in use must support sessions.
 */
#region Imports

using System.ServiceModel;
using System.Threading.Tasks;

using Dorleren.Omt.Service.Faults;

#endregion

namespace Dorleren.Omt.Service.Migration {
    [ ServiceContract ( SessionMode = SessionMode.Required ) ]
    public interface IMigrationService {

        /// <summary>
        /// Each operation declares ServiceFault as its typed fault, so a client can catch
        /// FaultException&lt;ServiceFault&gt; from any of the three.
        /// </summary>
        [ OperationContract, FaultContract ( typeof ( ServiceFault ) ) ]
        Task MigrateExpressDevicesAsync();

        [ OperationContract, FaultContract ( typeof ( ServiceFault ) ) ]
        Task MigrateExpressSettingsAsync();

        [ OperationContract, FaultContract ( typeof ( ServiceFault ) ) ]
        Task<GetMigratoryDevicesResponse> GetMigratoryDevicesAsync(GetMigratoryDeviceRequest request);

    }
}
