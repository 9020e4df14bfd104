/*
 * Holds three consent details for a device in a fixed order: the account upload consent, then the
 * automotive consent and the Connect upload consent made by the factory. Selecting the tab reloads
 * all three together and publishes the load as a new LoadingTask. A refresh request from any one
 * consent does the same.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Service.Consent;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    /// <summary>
    /// The privacy tab of a device: the consents that the device's data is shared under (its
    /// uploads to the account, its automotive data and its Connect uploads), loaded when the tab is chosen.
    /// </summary>
    public class PrivacyTabViewModel : ViewModelBase, IManagementTab
    {
        /// <summary>
        /// Pack URI prefix; the icon paths append file names to it.
        /// </summary>
        private const string RelativeGraphicPath = "pack://application:,,,/Resources/Graphics/";
        private TaskAdapter m_loadingTask;

        public PrivacyTabViewModel(AccountDeviceUploadConsentDetail uploadConsent, Func<ConsentType, ConsentDetail> consentDetailFactory)
        {
            Consents = new ObservableCollection<IConsentDetail>(new IConsentDetail[]
            {
                uploadConsent,
                consentDetailFactory(ConsentType.OmtAutomotiveGeneral),
                consentDetailFactory(ConsentType.ConnectUpload),
            });
            foreach (var consent in Consents)
            {
                // A refresh request from any one consent reloads every consent, not just that one.
                consent.ConsentRefreshRequested += OnSelected;
            }
        }

        public event Action<IManagementTab> SelectionRequested;

        public string Title => Properties.Resources.TabPrivacy;

        public string IconPath => RelativeGraphicPath + "Express_Tab_Icon_Gear_Black.png";

        public string IconHighlightPath => RelativeGraphicPath + "Express_Tab_Icon_Gear_Highlight.png";

        public string IconSelectedPath => RelativeGraphicPath + "Express_Tab_Icon_Gear_Normal.png";

        public ManageTabs TabType => ManageTabs.Privacy;

        public ObservableCollection<IConsentDetail> Consents { get; }

        public TaskAdapter LoadingTask
        {
            get => m_loadingTask;
            private set => Set(ref m_loadingTask, value);
        }

        /// <summary>
        /// The three loads run at once without cancellation, and the combined task faults if any
        /// load fails. Each call replaces the previous adapter, which is given the short minimum
        /// execution time constant.
        /// </summary>
        public void OnSelected() =>
            LoadingTask = new TaskAdapter(Task.WhenAll(Consents.Select(c => c.LoadAsync(CancellationToken.None))), Util.UiConstants.MiniumExecutionTimeShort);
    }
}
