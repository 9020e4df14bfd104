/*
 * Backs a dashboard pod for the Dash Cam Player, with a fixed title, a resource-based description
 * and two icon paths. Its click command asks the injected link process to launch the player. The
 * pod reports itself as always enabled.
 */
using System;
using Dorleren.Omt.Express.Properties;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Util;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class DashCamPodViewModel : ViewModelBase, ISecondaryPod
    {
        private readonly ILinkProcess m_linkProcess;

        /// <summary>
        /// Both icon paths join the same pack URI prefix for the application's Resources/Graphics
        /// folder with a file name, so moving the images means changing both getters.
        /// </summary>
        public string HighlightPath
        {
            get { return string.Format("{0}{1}", "pack://application:,,,/Resources/Graphics/", "Express_Pod_Icon_DashCam_Highlight.png"); }
        }

        public string IconPath
        {
            get { return string.Format("{0}{1}", "pack://application:,,,/Resources/Graphics/", "Express_Pod_Icon_DashCam_Normal.png"); }
        }

        public string Title
        {
            get { return "Dash Cam Player"; }
        }

        public string Body
        {
            get { return Resources.DashCamPlayerDescription; }
        }

        public ICommand ClickCommand { get; }

        public bool IsEnabled => true; // always allow the user to access the Dash Cam Player.

        public DashCamPodViewModel(ILinkProcess linkProcess)
        {
            if (linkProcess == null)
            {
                throw new ArgumentNullException(nameof(linkProcess));
            }

            m_linkProcess = linkProcess;
            // The command has no can-execute check, so it stays executable, matching IsEnabled.
            ClickCommand = new RelayCommand(() => { m_linkProcess.TryLaunchDorlerenDashCam(); });
        }
    }
}
