/*
 * Holds a vessel nickname as it is typed, checks its length on every change and reports errors
 * through ErrorsChanged, which forwards the ErrorValidations events. SaveNickname revalidates,
 * trims the name, falls back to the previous name when it is empty, and writes a rebuilt Account
 * only when the name changed outside the add-device flow. EditVesselNameViewModel keeps its dialog
 * open on ValidationError, shows a banner on Error and closes on Error or Success.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
	/// <summary>
	/// ViewModel responsible for handling the entry of a new vessel name.
	/// </summary>
	public class VesselNameEntryViewModel : ViewModelBase, INameEntryViewModel
	{
		/// <summary>
		/// MaxLength exposes 36, one more than this limit, so a 36-character entry can reach the
		/// setter and fail validation.
		/// </summary>
		private const int MaxVesselNicknameLength = 35;
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		private readonly IAccountService m_accountService;
		private readonly IAccount m_account;
		private readonly ErrorValidations m_errorValidations;
		private string m_nickname;

		/// <inheritdoc />
		public bool HasErrors => m_errorValidations.HasErrors;

		/// <inheritdoc />
		public int MaxLength => MaxVesselNicknameLength + 1;

		/// <inheritdoc />
		public string PreviousNickname { get; }

		/// <inheritdoc />
		public string Nickname
		{
			get => m_nickname;
			set
			{
				// Set returns true only when the value actually changed, so validation runs only
				// then.
				if (Set(ref m_nickname, value))
				{
					ValidateNickname();
				}
			}
		}

		/// <inheritdoc />
		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		/// <summary>Initializes a new instance of the <see cref="VesselNameEntryViewModel" /> class.</summary>
		public VesselNameEntryViewModel(IAccount account, IAccountService accountService)
		{
			m_account = account ?? throw new ArgumentNullException(nameof(account));
			m_accountService = accountService ?? throw new ArgumentNullException(nameof(accountService));
			m_errorValidations = new ErrorValidations(true);
			m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;
			// Going through the property runs validation once on the empty string, which passes.
			Nickname = string.Empty;
			PreviousNickname = string.IsNullOrWhiteSpace(m_account.VesselName) ? Resources.Vessel : m_account.VesselName;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			m_errorValidations.ErrorsChanged -= ErrorValidationsChangedHandler;
		}

		/// <inheritdoc />
		public IEnumerable GetErrors(string propertyName)
		{
			return m_errorValidations.GetErrors(propertyName);
		}

		/// <inheritdoc />
		public async Task<SaveNicknameResponse> SaveNickname(bool isAddDeviceFlow = false)
		{
			// All errors are cleared before revalidating so that only the current nickname's
			// result decides the outcome.
			m_errorValidations.RemoveErrors();
			ValidateNickname();
			if (HasErrors)
			{
				return SaveNicknameResponse.ValidationError;
			}

			m_nickname = m_nickname.TrimEnd();
			// For example, "   " becomes "" and then PreviousNickname, which matches below, so no
			// service call is made and Success is returned.
			if (m_nickname.Length < 1)
			{
				m_nickname = PreviousNickname;
			}

			// The add-device flow only checks the name and skips the service call; an unchanged
			// name is not written again.
			if (!isAddDeviceFlow && m_nickname != PreviousNickname)
			{
				try
				{
					await m_accountService.AddAccountAsync(new Account(m_account.CustomerGuid, m_account.Devices, m_nickname, m_account.Country));
				}
				catch (Exception e)
				{
					Logger.Error(e, "Could not update vessel name");
					return SaveNicknameResponse.Error;
				}
			}

			return SaveNicknameResponse.Success;
		}

		private void ValidateNickname()
		{
			// Writes the field directly, so the trimmed value raises no PropertyChanged and the
			// view may still show the leading spaces.
			m_nickname = m_nickname.TrimStart();

			// Length is counted after the leading trim but before the trailing trim, so "Sea "
			// counts as 4 characters.
			if (Nickname.Length > MaxVesselNicknameLength)
			{
				m_errorValidations.AddError(nameof(Nickname), string.Format(Resources.VesselNameInvalid, MaxVesselNicknameLength));
			}
			else
			{
				m_errorValidations.RemoveErrors(nameof(Nickname));
			}
		}

		private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
		{
			ErrorsChanged?.Invoke(this, args);
		}
	}
}
