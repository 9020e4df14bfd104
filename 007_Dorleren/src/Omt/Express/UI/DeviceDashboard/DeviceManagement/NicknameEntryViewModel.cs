using System;
using System.Collections;
using System.ComponentModel;
using System.Net;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Util;
using Networking;
using Networking.Connect;
using Networking.Connect.Dto.UserProfileService;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    /// <summary>
    /// View model for ConnectionNameEntryView "nickname entry" component.
    /// </summary>
    public class NicknameEntryViewModel : ViewModelBase, INameEntryViewModel,
                                        INotifyDataErrorInfo, IDisposable
    {
        /// <summary>
        /// Connect nickname length limit, also used by MaxLength and by the validation message.
        /// </summary>
        private const int MaxConnectDeviceNicknameLength = 20;

        private readonly IClientDevice m_device;
        private readonly NicknameUtil m_nicknameUtil;
        private readonly ErrorValidations m_errorValidations;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly IDeviceService m_deviceService;
        private readonly ConnectAccount _connectAccount;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private string m_nickname;

        ///<inheritdoc/>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        ///<inheritdoc/>
        public bool HasErrors => m_errorValidations.HasErrors;

        /// <summary>
        /// If connectable, used to limit number of characters allowed for those devices since Connect has a 20 character limit.
        /// Return the max allowable number of characters+1 so the user can press 'max' character and still see truncation is occurring.
        /// </summary>
        public int MaxLength => m_device.Capabilities.SupportsConnect ? MaxConnectDeviceNicknameLength + 1 : int.MaxValue;

        /// <summary>
        /// Provides previous nickname if the nickname exists. If no nickname is found, return with device's model.
        /// </summary>
        public string PreviousNickname { get; }

        ///<inheritdoc/>
        public string Nickname
        {
            // The value may still have trailing spaces; SaveNickname trims them before storing.
            get { return m_nickname; }
            set
            {
                // Set does not broadcast through the messenger; validation runs only when the
                // value actually changes.
                if (Set(ref m_nickname, value, broadcast: false))
                {
                    //Validate changes against rules witin the setter method, this way VM level changes
                    //raised against NickName property are also validated and ensure consistent behavior.
                    ValidateNickname();
                }
            }
        }

        /// <summary>
        ///Factory for injecting <see cref="NicknameEntryViewModel"/> at runtime.
        /// </summary>
        /// <param name="device"><see cref="IClientDevice"/> to retrieve/update.</param>
        public delegate NicknameEntryViewModel Factory(IClientDevice device);

        /// <summary>
        /// Creates new NicknameEntryViewModel
        /// </summary>
        /// <param name="device"><see cref="IClientDevice"/> to retrieve/update.</param>
        /// <param name="nicknameUtil"><see cref="NicknameUtil"/> for nickname related validations.</param>
        /// <param name="deviceService"><see cref="IDeviceService"/> to retrieve/update device details.</param>
        /// <param name="connectAccount">Connect account for the connected device.</param>
        /// <param name="deviceRepo"><see cref="IDeviceRepository"/> to update device.</param>
        public NicknameEntryViewModel(IClientDevice device,
            NicknameUtil nicknameUtil, IDeviceService deviceService, Optional<ConnectAccount> connectAccount, IDeviceRepository deviceRepo = null)
        {
            // Argument checks come first, because PreviousNickname below reads m_device.
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_nicknameUtil = nicknameUtil ?? throw new ArgumentNullException(nameof(nicknameUtil));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            // When no Connect account exists, this stays null and the Connect sync in SaveNickname
            // is skipped.
            _connectAccount = connectAccount.Value;

            // This may be null; only SaveNickname outside the add device flow needs it, and it
            // throws there if missing.
            m_deviceRepository = deviceRepo;
            m_errorValidations = new ErrorValidations(shouldOpenFirstError: true);
            // This forwards the helper's errors to the binding so the text box can show them.
            m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;
            // Runs validation once at start, so Nickname is never null when the checks and saves
            // below read it.
            Nickname = string.Empty;
            PreviousNickname = string.IsNullOrWhiteSpace(m_device.FriendlyName)
                ? m_device.Device.Model
                : m_device.FriendlyName;
        }

        ///<inheritdoc/>
        public void Dispose()
        {
            m_errorValidations.ErrorsChanged -= ErrorValidationsChangedHandler;
        }

        ///<inheritdoc/>
        public IEnumerable GetErrors(string propertyName)
        {
            return m_errorValidations.GetErrors(propertyName);
        }

        /// <summary>
        /// Save the nickname and update the connect nickname for the device.
        /// </summary>
        /// <returns><see cref="SaveNicknameResponse"/> as success, validation error or general error.</returns>
        public async Task<SaveNicknameResponse> SaveNickname(bool isAddDeviceFlow = false)
        {
            // Errors are cleared and validated again, so a duplicate error from an earlier save
            // does not block this one.
            m_errorValidations.RemoveErrors();
            ValidateNickname();

            if (HasErrors)
            {
                return SaveNicknameResponse.ValidationError;
            }

            // Only the end is trimmed here; ValidateNickname has already trimmed the start, so "
            // Boat  " becomes "Boat".
            m_nickname = m_nickname.TrimEnd();

            // if nickname is empty just use default nickname.
            if (m_nickname.Length < 1)
            {
                // If the name is empty or all spaces, the device keeps its earlier nickname or
                // model name.
                m_nickname = PreviousNickname;
            }

            // Makes the name unique among this user's devices, so the saved name can differ from
            // what was typed.
            m_nickname = await m_nicknameUtil.FindUnusedNickname(m_nickname, m_device.UnitId);

            //update nickname in connect first
            if (_connectAccount != null)
            {
                var currentNickname = string.Empty;
                // A failed read leaves currentNickname empty, so the set below still runs.
                try
                {
                    var name = await m_deviceService.GetConnectNicknameAsync();
                    currentNickname = string.IsNullOrWhiteSpace(name) ? string.Empty : name;
                }
                catch (Exception e)
                {
                    // one possible exception is a 404, which just means that name was not found
                    Logger.Error(e, $"Failed to get device name for {m_device.UnitId} from connect.");
                }

                // This skips the remote call when Connect already has the name.
                if (currentNickname != m_nickname)
                {
                    try
                    {
                        await m_deviceService.SetConnectNicknameAsync(m_nickname);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e, "Error occured while sending nickname to connect");
                        // A 409 from Connect means the name is taken there, so it is shown as a
                        // field error, not as a general failure.
                        if (e is HttpRequestManagerException hrme && hrme.StatusCode == HttpStatusCode.Conflict)
                        {
                            m_errorValidations.AddError("Nickname", Properties.Resources.NicknameDuplicateError,
                                forceErrorPopup: false);
                            return SaveNicknameResponse.ValidationError;
                        }
                        return SaveNicknameResponse.Error;
                    }
                }
            }

            // We are conditionally updating the device based on flow since we do not want to update devices (any device in the device list)during the associate flow.
            // The flag isAddDeviceFlow differentiates add device flow from manage device screen flow.
            // If available, device VM will be up to date within ManageMain so we will just rely on ManageMain to update the view model.
            // Update the device in the DeviceRepository
            if (!isAddDeviceFlow)
            {
                // The repository is optional in the constructor but required for this path, so a
                // missing one fails here loudly.
                if (m_deviceRepository == null)
                {
                    throw new ArgumentNullException(nameof(m_deviceRepository));
                }

                try
                {
                    // The local name changes only after the Connect step succeeds, so a Connect
                    // failure leaves the local name as it was.
                    m_device.FriendlyName = m_nickname;
                    await m_deviceRepository.UpdateDeviceAsync(m_device);
                }
                catch (Exception e)
                {
                    Logger.Error(e, $"Could not update device nickname in repository");
                    return SaveNicknameResponse.Error;
                }
            }
            return SaveNicknameResponse.Success;
        }

        /// <summary>
        /// Perform validation of nickname. This method should be called if any new type of validation is performed.
        /// </summary>
        private void ValidateNickname()
        {
            // Leading spaces are removed before the length check, so "  abc" counts as 3
            // characters.
            m_nickname = m_nickname.TrimStart();

            // Nickname is set for Connect associated device
            if (m_device.Capabilities.SupportsConnect && Nickname.Length > MaxConnectDeviceNicknameLength)
            {
                m_errorValidations.AddError(nameof(Nickname),
                  string.Format(Properties.Resources.NicknameInvalid, MaxConnectDeviceNicknameLength),
                  forceErrorPopup: false);
                // Returns early so the error just added is not cleared by the call below.
                return;
            }
            // No nickname is OK. Do not need any other error handling.

            // clear all errors if we have not arrived here already.
            m_errorValidations.RemoveErrors(nameof(Nickname));
        }

        /// <summary>
        /// Receives events for every time an error is added or removed.
        /// </summary>
        /// <param name="obj">object in which the error was changed, nickname in our case.</param>
        /// <param name="args">containing the name of the error thrown.</param>
        private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
        {
            // Raised with this view model as the sender, so the binding links errors to this
            // object's properties.
            ErrorsChanged?.Invoke(this, args);
        }
    }
}
