using System;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Implements the <see cref="ISecondaryPod"/>
    /// </summary>
    /// <seealso cref="ISecondaryPod" />
    public class CaninePodViewModel : ViewModelBase, ISecondaryPod
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaninePodViewModel"/> class.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// device
        /// or
        /// linkProcess
        /// </exception>
        public CaninePodViewModel(IClientDevice device, ILinkProcess linkProcess)
        {
            // Both dependencies are required; Body reads the device model and OnClick uses the
            // link process.
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            // The command is created once here so the binding keeps the same instance.
            ClickCommand = new RelayCommand(OnClick);
        }

        /// <summary>
        /// Gets the highlight path.
        /// </summary>
        /// <value>The highlight path.</value>
        public string HighlightPath
        {
            get { return "pack://application:,,,/Resources/Graphics/Express_Pod_Icon_Canine_Connect_Highlight.png"; }
        }

        /// <summary>
        /// Gets the icon path.
        /// </summary>
        /// <value>The icon path.</value>
        public string IconPath
        {
            get { return "pack://application:,,,/Resources/Graphics/Express_Pod_Icon_Canine_Connect_Normal.png"; }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return "Dorleren Canine Connect"; }
        }

        /// <summary>
        /// Gets the body.
        /// </summary>
        /// <value>The body.</value>
        public string Body
        {
            // The resource text is a format string whose first placeholder takes the device model
            // name.
            get { return string.Format(Resources.CanineConnectDescription, m_device.Model); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public bool IsEnabled => true;

        /// <summary>
        /// Gets the click command.
        /// </summary>
        /// <value>The click command.</value>
        public ICommand ClickCommand { get; }

        /// <summary>
        /// Called when [click].
        /// </summary>
        public void OnClick()
        {
            // TryStart is used so that a failure to open the browser does not come out of the
            // click handler.
            m_linkProcess.TryStart(@"https://buy.store.example/prod556023.html");
        }

        private readonly IClientDevice m_device;
        private readonly ILinkProcess m_linkProcess;
    }
}
