/*
 * WCF duplex contract between a client and the elevated installer. The client requests installs,
 * subscribes and shuts the service down, while the service pushes status messages back through the
 * callback.
 */
using System.ServiceModel;
using System.Threading.Tasks;

using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Express.ElevatedInstallerApi
{
    public interface IElevatedInstallerServiceCallback
    {
        /// <summary>
        /// One-way, so the service sends status updates without waiting for the client to reply.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnMessage(ReadOnlyOperationStatus message);
    }

    [ServiceContract(CallbackContract = typeof(IElevatedInstallerServiceCallback))]
    public interface IElevatedInstallerService
    {
        /// <summary>
        /// Install failures reach the client as a FaultException carrying an ElevatedFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ElevatedFault))]
        Task InstallMapsToComputerAsync(ComputerInstallRequest details);

        [OperationContract(IsOneWay = false)]
        void Shutdown();

        [OperationContract(IsInitiating = true, IsOneWay = false)]
        void Subscribe();

        [OperationContract(IsInitiating = true, IsOneWay = false)]
        void Unsubscribe();
    }
}
