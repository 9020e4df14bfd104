/*
 * Makes sure a device can be reached by asking the operation service to remount it.
 * EnsureCommunicationAsync first tries one remount. If that fails, it starts a background loop
 * that retries every two seconds while a modal not-connected dialog is shown, and cancels the loop
 * once the dialog returns. The dialog's result becomes the method's result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Device;
using NLog;

namespace Dorleren.Omt.Express.Util
{
    public class DeviceCommunicationHelper
    {
        private readonly IOperationService m_operationService;
        private readonly INavigationService m_navigationService;

        private readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public DeviceCommunicationHelper(IOperationService operationService,
            INavigationService navigationService)
        {
            if (operationService == null) throw new ArgumentNullException(nameof(operationService));
            if (navigationService == null) throw new ArgumentNullException(nameof(navigationService));
            m_operationService = operationService;
            m_navigationService = navigationService;
        }

        public async Task<bool> EnsureCommunicationAsync(IClientDevice device)
        {
            // A single attempt with no delay; success here skips the dialog.
            if (await RemountAsync(device.Device, false, CancellationToken.None)) return true;

            var remountCancellation = new CancellationTokenSource();
            // This call is not awaited, so the loop runs while ShowModal is open; its own result
            // is discarded.
            RemountAsync(device.Device, true, remountCancellation.Token);
            var remounted = m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic);
            // Cancelling ends the loop at its next delay or at the loop condition, whichever comes
            // first.
            remountCancellation.Cancel();
            return remounted;
        }

        private async Task<bool> RemountAsync(Device.DataTypes.IDevice device, bool continuous, CancellationToken cancelToken)
        {
            // The first pass runs without waiting, and each later pass waits two seconds first.
            var delay = false;
            do
            {
                try
                {
                    if (delay) await Task.Delay(TimeSpan.FromSeconds(2), cancelToken);

                    delay = true;
                    var request = new RemountDeviceRequest()
                    {
                        Device = device,
                    };

                    var response = m_operationService.StartRemountDeviceOperation(request);

                    var operationRequest = new OperationRequest { Token = response.Token };
                    var remountResultResponse = await m_operationService.GetRemountDeviceResponseAsync(operationRequest);

                    if (remountResultResponse.IsSuccessful)
                    {
                        return true;
                    }

                    // A device that is attached but does not support remounting cannot succeed on
                    // a retry, so the method returns false at once.
                    if (remountResultResponse.IsAttached && !remountResultResponse.SupportsRemount)
                    {
                        return false;
                    }
                }
                catch (OperationCanceledException)
                {
                    // A cancellation during the delay ends the loop quietly with false.
                    break;
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "Unknown error occured while attempting to remount device.");
                    // Any other error is logged and also ends the loop, even in continuous mode.
                    break;
                }
            } while (continuous && !cancelToken.IsCancellationRequested);

            // Reached after a failed single attempt, a cancellation or an error.
            return false;
        }
    }
}
