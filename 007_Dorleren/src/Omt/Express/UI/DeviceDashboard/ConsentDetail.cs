/*
 * Side-pane entry for one consent type, either the drive log or the Connect data upload. Title,
 * change text and a state-specific body come from static tables keyed by that type. LoadAsync
 * reads the state and maps null to Unknown. Setting ConsentState also raises Body.
 * ModifyConsentCommand runs ModifyConsentAsync, which first checks the user profile roles on
 * Connect-capable devices. It then opens either the opt-in/opt-out modal for Connect upload when a
 * customer GUID is present, or the generic consent modal. Afterwards it either rereads the state
 * or leaves that to listeners of ConsentRefreshRequested.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Consent;
using Dorleren.Omt.Express.UI.Consent.Revoke;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Consent;
using GalaSoft.MvvmLight;
using Networking;
using Networking.Connect;
using Networking.Connect.Dto.UserProfileService;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Implements the IConsentDetail interface containing mutable properties for each side pane consent status
    /// </summary>
    public class ConsentDetail : ViewModelBase, IConsentDetail
    {
        /// <summary>
        /// Raised after a consent change so that listeners can reload the side pane; the
        /// opt-in/opt-out path relies on it alone, without rereading the state here.
        /// </summary>
        public event Action ConsentRefreshRequested;

        #region Public Properties

        public string ChangeConsentText
        {
            // Throws KeyNotFoundException for any ConsentType other than the two in
            // ChangeConsentDict.
            get { return ChangeConsentDict[ConsentType]; }
        }

        public virtual string Body
        {
            // Two-level lookup, for example ConnectUpload with Expired gives
            // ConnectDataUploadBodyUnknown. The drive log table lists only Unknown, Granted,
            // Revoked and Expired, so any other state for that type throws KeyNotFoundException.
            get { return BodyDict[ConsentType][ConsentState]; }
        }

        public ConsentState ConsentState
        {
            get { return m_consentStatus; }
            set
            {
                // Set returns true only when the value differs, so Body is re-raised only on a
                // real state change.
                if (Set(ref m_consentStatus, value))
                {
                    RaisePropertyChanged(nameof(Body));
                }
            }
        }

        public virtual string Title
        {
            get { return TitleDict[ConsentType]; }
        }

        public ConsentType ConsentType { get; }

        #endregion

        #region Button Commands

        public ICommand ModifyConsentCommand { get; }

        #endregion

        #region Constructor
        private readonly Logger m_logger = LogManager.GetCurrentClassLogger();
        public ConsentDetail(
            IConsentService consentService,
            INavigationService navigationService,
            IClientDevice device,
            HttpMessageHandler httpHandler,
            Func<IClientDevice, ConsentType, ConsentState, GenericConsentViewModel> consentViewModelFactory,
            ConsentType consentType,
            Func<UnitId, IUserProfileService> userProfileService,
            Optional<CustomerGuid> customerGuid,
            Func<IClientDevice, bool, RevokeConsentOptInOptOutViewModel> revokeConsentOptInOptOutViewModelFactory)
        {
            m_consentService = consentService;
            m_navigationService = navigationService;
            m_device = device;
            m_consentViewModelFactory = consentViewModelFactory;
            m_userProfileService = userProfileService;
            // Only the HTTP handler and the revoke factory are null-checked; the remaining
            // dependencies are stored as given.
            m_httpHandler = httpHandler ?? throw new ArgumentNullException(nameof(httpHandler));
            _revokeConsentOptInOptOutViewModelFactory = revokeConsentOptInOptOutViewModelFactory ?? throw new ArgumentNullException(nameof(revokeConsentOptInOptOutViewModelFactory));
            _customerGuid = customerGuid.Value;

            ConsentType = consentType;

            ModifyConsentCommand = new AsyncCommand(ModifyConsentAsync);
        }
        #endregion
        #region Public Methods

        public async Task LoadAsync(CancellationToken token)
        {
            // A null result from the service is shown as Unknown, which every body table entry
            // covers.
            ConsentState = await m_consentService.GetConsentAsync(ConsentType) ?? ConsentState.Unknown;
        }

        #endregion

        #region Private Methods

        private async Task ModifyConsentAsync(CancellationToken token)
        {
            // The regional role check runs only for devices reporting Connect as optional or
            // supported; other devices go straight to the modal selection below.
            if ((m_device.Device.Capabilities.IsConnectOptional || m_device.Device.Capabilities.SupportsConnect))
            {
                var response = await m_userProfileService(new UnitId(m_device.UnitId)).GetConnectSocialProfileAsync();
                
                // For a regional user whose consent is Granted, ConnectUpload is revoked using
                // content fetched for the current type and state. The state is then reread and
                // listeners are told to refresh.
                if (response.UserRoles.Contains(ConnectProfileUserRole.CHINA_REGIONAL_USER) && ConsentState == ConsentState.Granted)
                {
                    var consentContent = await m_consentService.GetContentAsync(ConsentType, ConsentState);
                    var setConsentRequest = new SetConsentRequest(ConsentType.ConnectUpload, false, content: consentContent);
                    var setResult = await m_consentService.SetConsentAsync(setConsentRequest);

                    ConsentState = await m_consentService.GetConsentAsync(ConsentType,true)??ConsentState.Unknown;

                    ConsentRefreshRequested?.Invoke();
                }

                // Every regional user, whether or not a revoke just happened, gets the
                // feature-unavailable message and leaves without reaching either consent modal.
                if (response.UserRoles.Contains(ConnectProfileUserRole.CHINA_REGIONAL_USER))
                {
                    var model = MessageViewModel.CreateSingleOptionMessage(
                        Resources.ActionNotAvailable,
                        Resources.SomeFeaturesUnavailable,
                        Resources.OkButton);
                    m_navigationService.ShowModal(model);
                    return;
                }
            }

            if (ConsentType == ConsentType.ConnectUpload && _customerGuid != null)
            {
                // True for every state except Granted, for example Unknown or Expired gives true.
                var isRevoked = ConsentState == ConsentState.Granted ? false : true;
                // ShowModal returns a bool here, and listeners are notified only when it is true;
                // the state is not reread on this path.
                var result = m_navigationService.ShowModal(_revokeConsentOptInOptOutViewModelFactory(m_device, isRevoked));
                if (result)
                {
                    ConsentRefreshRequested?.Invoke();
                }
                return;
            }

            // The generic modal is built for the current state; its return value is ignored
            // because the state is reread from the service afterwards in any case.
            var consentViewModel = m_consentViewModelFactory(m_device, ConsentType, ConsentState);
            _ = m_navigationService.ShowModal(consentViewModel);

            // upon return of modal, recheck consent
            ConsentState = await m_consentService.GetConsentAsync(ConsentType, true)??ConsentState.Unknown;

            ConsentRefreshRequested?.Invoke();
        }

        #endregion

        #region Member Variables

        private readonly IConsentService m_consentService;
        private readonly INavigationService m_navigationService;
        private readonly IClientDevice m_device;
        private readonly Func<IClientDevice, ConsentType, ConsentState, GenericConsentViewModel> m_consentViewModelFactory;
        private readonly Func<UnitId, IUserProfileService> m_userProfileService;
        private readonly HttpMessageHandler m_httpHandler;
        private readonly Func<IClientDevice, bool, RevokeConsentOptInOptOutViewModel> _revokeConsentOptInOptOutViewModelFactory;
        private readonly CustomerGuid _customerGuid;
        private ConsentState m_consentStatus;

        #endregion

        #region Statics

        /// <summary>
        /// Holds only the drive log and Connect upload types, matching TitleDict and
        /// ChangeConsentDict.
        /// </summary>
        private static readonly Dictionary<ConsentType, Dictionary<ConsentState, string>> BodyDict = new Dictionary<ConsentType, Dictionary<ConsentState, string>>()
        {
            {
                ConsentType.OmtAutomotiveGeneral, new Dictionary<ConsentState, string>()
                {
                    {ConsentState.Unknown, Resources.DriveLogBodyRevoked},
                    {ConsentState.Granted, Resources.DriveLogBodyConsented},
                    {ConsentState.Revoked, Resources.DriveLogBodyRevoked},
                    {ConsentState.Expired, Resources.DriveLogBodyRevoked}
                }
            },
            {
                ConsentType.ConnectUpload, new Dictionary<ConsentState, string>()
                {
                    {ConsentState.Unknown, Resources.ConnectDataUploadBodyUnknown},
                    {ConsentState.Granted, Resources.ConnectDataUploadBodyConsented},
                    {ConsentState.Revoked, Resources.ConnectDataUploadBodyRevoked},
                    {ConsentState.Expired, Resources.ConnectDataUploadBodyUnknown},
                    {ConsentState.RevokedNotDeleted, Resources.ConnectDataUploadBodyRevoked},
                    {ConsentState.RevokedAndDeleted, Resources.ConnectDataUploadBodyRevoked},
                    {ConsentState.DeletionConfirmed, Resources.ConnectDataUploadBodyRevoked},
                    {ConsentState.AccountSuspended, Resources.ConnectDataUploadBodyRevoked},
                }
            }
        };

        private static readonly Dictionary<ConsentType, string> TitleDict = new Dictionary<ConsentType, string>()
        {
            {ConsentType.OmtAutomotiveGeneral, Resources.DriveLog},
            {ConsentType.ConnectUpload, Resources.ConnectDataUpload}
        };

        private static readonly Dictionary<ConsentType, string> ChangeConsentDict = new Dictionary<ConsentType, string>()
        {
            {ConsentType.OmtAutomotiveGeneral, Resources.ChangeDriveLogPreferences},
            {ConsentType.ConnectUpload, Resources.ChangeUploadPreferences}
        };

        #endregion
    }
}
