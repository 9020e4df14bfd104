/*
 * Reads the device name, release version and content size straight from the wizard request, which,
 * like the other dependencies, must be non-null. OnContinue starts the map update and wraps its
 * completion task in a progress view model shown as a modal. It navigates to the dashboard only
 * after ShowModal returns.
 */
using System;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.Gemini
{
    /// <summary>
    /// The page before a map update of this kind: the release about to be installed and its size.
    /// Continue starts the service's map update for the device and shows its progress until it
    /// ends, then returns to the dashboard; Cancel goes back.
    /// </summary>
    public class GeminiUpdateIntroViewModel : ViewModelBase, ITitled
    {
        private readonly GeminiUpdateWizardRequest m_request;
        private readonly INavigationService m_navigationService;
        private readonly IOperationService m_operationService;
        private readonly OperationProgressViewModel.Factory m_progressFactory;

        public GeminiUpdateIntroViewModel(
            GeminiUpdateWizardRequest request,
            INavigationService navigationService,
            IOperationService operationService,
            OperationProgressViewModel.Factory progressFactory)
        {
            m_request = request ?? throw new ArgumentNullException(nameof(request));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
            m_progressFactory = progressFactory ?? throw new ArgumentNullException(nameof(progressFactory));
            ContinueCommand = new RelayCommand(OnContinue);
            CancelCommand = new RelayCommand(() => m_navigationService.GoBack());
        }

        /// <summary>
        /// Also passed as the progress dialog's subtitle in OnContinue.
        /// </summary>
        public string Title => m_request.Device.FriendlyName;

        public string ReleaseVersion => m_request.GeminiMapUpdate.ReleaseVersion;

        public long TotalSizeOfContent => m_request.GeminiMapUpdate.TotalSizeOfContent;

        public ICommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }

        private void OnContinue()
        {
            // The response's token is the only handle kept on the started operation, and it is
            // used just to ask for its completion.
            var response = m_operationService.StartGeminiMapUpdate(new UpdateGeminiMapRequest
            {
                Device = m_request.Device.Device,
                MapUpdate = m_request.GeminiMapUpdate
            });
            // Not awaited here: the task is handed, as a one-element array, to the progress view
            // model built through its factory.
            var completion = m_operationService.WhenCompleteAsync(new OperationsRequest(response.Token));

            m_navigationService.ShowModal(m_progressFactory(new[] { completion }, Resources.MapUpdatesHeader, Title));
            // Runs once ShowModal has returned; its result is not checked.
            m_navigationService.GoBackToDashboard();
        }
    }
}
