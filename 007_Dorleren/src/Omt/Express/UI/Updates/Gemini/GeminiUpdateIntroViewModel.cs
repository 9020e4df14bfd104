using System;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.Gemini;

namespace Dorleren.Omt.Express.UI.Updates.Gemini
{
    /// <summary>
    /// The page before a map update of this kind: the release about to be installed and its size.
    /// Continue opens the progress page that runs the update; Cancel goes back.
    /// </summary>
    public class GeminiUpdateIntroViewModel : ViewModelBase, ITitled
    {
        private readonly GeminiUpdateWizardRequest m_request;
        private readonly INavigationService m_navigationService;
        private readonly Func<GetUpdatesResponse, Release, Owned<GeminiProgressViewModel>> m_progressFactory;

        public GeminiUpdateIntroViewModel(
            GeminiUpdateWizardRequest request,
            INavigationService navigationService,
            Func<GetUpdatesResponse, Release, Owned<GeminiProgressViewModel>> progressFactory)
        {
            m_request = request ?? throw new ArgumentNullException(nameof(request));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_progressFactory = progressFactory ?? throw new ArgumentNullException(nameof(progressFactory));
            ContinueCommand = new RelayCommand(OnContinue);
            CancelCommand = new RelayCommand(() => m_navigationService.GoBack());
        }

        public string Title => m_request.Device.FriendlyName;

        public string ReleaseVersion => m_request.GeminiMapUpdate.ReleaseVersion;

        public long TotalSizeOfContent => m_request.GeminiMapUpdate.TotalSizeOfContent;

        public ICommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }

        private void OnContinue()
        {
            var update = m_request.GeminiMapUpdate;
            m_navigationService.Navigate(m_progressFactory(update.UpdatesResponse, update.Release));
        }
    }
}
