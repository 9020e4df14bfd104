/*
 * Dashboard primary pod that advertises aviation database updates. Its title, message and button
 * text come from resources, and its button command opens a fixed web address through the link
 * process. OnAppear does nothing.
 */
using System;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class AviationPodViewModel : ViewModelBase, IPrimaryPod
    {
        private const string FlyDorlerenUrl = "https://fly.aviation.example/fly-portal/";
        private readonly ILinkProcess m_linkProcess;
        private readonly RelayCommand m_goToFlyDorlerenCommand;

        public string Title => Resources.AviationDatabaseUpdatesTitle;

        public string Message => Resources.AviationDatabaseUpdatesMessage;

        public string ButtonText => Resources.GoToFlyDorleren;

        public ICommand ButtonCommand => m_goToFlyDorlerenCommand;

        public AviationPodViewModel(ILinkProcess linkProcess)
        {
            // Rejecting null here lets the command handler call the link process without a check.
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_goToFlyDorlerenCommand = new RelayCommand(GoToFlyDorlerenCommand);
        }

        public void OnAppear()
        {
        }

        private void GoToFlyDorlerenCommand()
        {
            m_linkProcess.TryStart(FlyDorlerenUrl);
        }
    }
}
