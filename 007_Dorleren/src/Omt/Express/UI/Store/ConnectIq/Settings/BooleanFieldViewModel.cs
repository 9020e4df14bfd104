/*
 * Wraps one boolean app setting as an on/off toggle with a localized On/Off label. Value returns
 * the current bool, and Validate accepts every state.
 */
using Dorleren.Omt.Express.Properties;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
	public class BooleanFieldViewModel : ViewModelBase, IAppSettingViewModel
	{
		private readonly IIqSetting m_setting;
		private bool m_isBooleanValueOn;

		public IIqSetting Setting => m_setting;

		public string BooleanValueMessage => m_isBooleanValueOn
			? Resources.On
			: Resources.Off;

		public bool IsBooleanValueOn
		{
			get => m_isBooleanValueOn;
			set
			{
				// Raises both notifications so the label follows the toggle; the equality check
				// skips notifications when nothing changed.
				if (m_isBooleanValueOn != value)
				{
					m_isBooleanValueOn = value;
					RaisePropertyChanged(() => IsBooleanValueOn);
					RaisePropertyChanged(() => BooleanValueMessage);
				}
			}
		}

        public object Value => m_isBooleanValueOn;

		public BooleanFieldViewModel(IIqSetting setting)
		{
			m_setting = setting;
			// Convert.ToBoolean turns null into false and parses "True"/"false" strings
			// case-insensitively. Any other string throws FormatException from the constructor.
			m_isBooleanValueOn = System.Convert.ToBoolean(setting.Value);
		}

		public bool Validate(bool forceErrorPopup = false)
		{
			return true;
		}
	}
}
