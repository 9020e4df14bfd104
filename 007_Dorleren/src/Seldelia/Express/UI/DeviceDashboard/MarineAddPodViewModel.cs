/*
 * Provides an always-enabled secondary dashboard pod with an empty body that starts the add-device
 * wizard through MarineUtils when clicked.
 */
using System;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Marine;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class MarineAddPodViewModel : ViewModelBase, ISecondaryPod
    {
        private readonly MarineUtils m_marineUtils;

        public string HighlightPath => @"pack://application:,,,/Resources/Graphics/Express_Pod_Icon_Add_Highlight_smaller.png";
        public string IconPath => @"pack://application:,,,/Resources/Graphics/Express_Pod_Icon_Add_Normal_smaller.png";
        public string Title => Resources.Add;
        /// <summary>
        /// The add pod shows only its icon and title, so the body text is empty.
        /// </summary>
        public string Body => string.Empty;
        public bool IsEnabled => true;
        public ICommand ClickCommand { get; }

        public MarineAddPodViewModel(MarineUtils marineUtils)
        {
            // The command is bound to a method on marineUtils, so a null value is rejected here
            // rather than failing on the first click.
            if (marineUtils == null)
            {
                throw new ArgumentNullException(nameof(marineUtils));
            }

            m_marineUtils = marineUtils;
            ClickCommand = new RelayCommand(m_marineUtils.StartAddDeviceWizard);
        }
    }
}
