/*
 * Holds the nickname being edited for a custom audio file and validates it, with an
 * ErrorValidations instance recording the errors. Each change to Nickname and each SaveNickname
 * call runs ValidateNickname, which trims leading whitespace and checks the 255-character limit.
 * Errors raised by the validator are forwarded as this object's ErrorsChanged. SaveNickname falls
 * back to the file's existing friendly name when the entry is empty.
 */
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight;
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Hunting
{
    public class AudioNameEntryViewModel : ViewModelBase, INameEntryViewModel
    {
        private const int MaxAudioNameLength = 255;

        private readonly ErrorValidations m_errorValidations;
        private CustomAudioFile m_customAudioFile;
        private string m_nickname;

        public bool HasErrors => m_errorValidations.HasErrors;

        /// <summary>
        /// Reports 256, which is one more than the limit that ValidateNickname checks.
        /// </summary>
        public int MaxLength => MaxAudioNameLength + 1;

        public string PreviousNickname { get; }

        public string Nickname
        {
            get { return m_nickname; }
            set
            {
                // Set returns false when the value is unchanged, so validation runs only on real
                // changes.
                if (Set(ref m_nickname, value))
                {
                    ValidateNickname();
                }
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public AudioNameEntryViewModel(CustomAudioFile customAudio)
        {
            m_customAudioFile = customAudio ?? throw new ArgumentException(nameof(customAudio));

            m_errorValidations = new ErrorValidations(true);
            m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;

            // Going from null to empty counts as a change, so this also runs the first validation,
            // and an empty string passes it.
            Nickname = string.Empty;
            // A null friendly name becomes empty, and SaveNickname then uses that empty string as
            // the fallback.
            PreviousNickname = m_customAudioFile.FriendlyName ?? string.Empty;
        }

        /// <summary>
        /// Unsubscribes from the validator's event, so the validator no longer holds a delegate
        /// pointing back at this view model.
        /// </summary>
        public void Dispose()
        {
            m_errorValidations.ErrorsChanged -= ErrorValidationsChangedHandler;
        }

        public IEnumerable GetErrors(string propertyName)
        {
            return m_errorValidations.GetErrors(propertyName);
        }

        public async Task<SaveNicknameResponse> SaveNickname(bool isAddDeviceFlow = false)
        {
            // Calls RemoveErrors with null before revalidating, so ValidateNickname then sets or
            // clears the Nickname error from the current value.
            m_errorValidations.RemoveErrors(null);

            ValidateNickname();

            if (HasErrors)
            {
                return SaveNicknameResponse.ValidationError;
            }

            // An entry that is empty, including one that held only spaces before trimming, keeps
            // the previous name. The field is written directly, so no property-change notification
            // is raised.
            if (m_nickname.Length < 1)
            {
                m_nickname = PreviousNickname;
            }

            return SaveNicknameResponse.Success;
        }

        private void ValidateNickname()
        {
            // Trims only leading whitespace, in the backing field. For example, "  Bell " becomes
            // "Bell ", and the trailing space still counts toward the limit.
            m_nickname = m_nickname.TrimStart();

            // A 255-character name passes and clears the error. A 256-character name adds the
            // Nickname error, with the limit formatted into the message.
            if (Nickname.Length > MaxAudioNameLength)
            {
                m_errorValidations.AddError(
                    nameof(Nickname),
                    string.Format(Resources.AppSettingMaxStringLengthError, MaxAudioNameLength), false);
            }
            else
            {
                m_errorValidations.RemoveErrors(nameof(Nickname));
            }
        }

        private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
        {
            // Re-raises the event with this view model as the sender, so listeners see errors on
            // it rather than on the validator.
            ErrorsChanged?.Invoke(this, args);
        }
    }
}
