/*
 * Presents one setting as a link in a WPF view. UrlText gives the label shown, and
 * LaunchUrlCommand passes the setting's value to the injected link process. The view model only
 * reads the setting.
 */
using System;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    public class UrlFieldViewModel : ViewModelBase, IAppSettingViewModel, IDisposable
    {
        private readonly IIqSetting m_setting;
        private readonly RelayCommand m_launchUrlCommand;
        private readonly ILinkProcess m_linkProcess;

        public IIqSetting Setting { get { return m_setting; } }

        public string UrlText
        {
            get
            {
                // The prompt is used unless it is null, empty or whitespace; for example, a prompt
                // of "  " falls back to the value's text.
                if (String.IsNullOrWhiteSpace(m_setting.ConfigPrompt))
                {
                    return m_setting.Value.ToString();
                }
                else
                {
                    return m_setting.ConfigPrompt;
                }
            }
        }

        public ICommand LaunchUrlCommand { get { return m_launchUrlCommand; } }

        public object Value { get { return m_setting.Value; } }

        public UrlFieldViewModel(IIqSetting setting, ILinkProcess linkProcess)
        {
            m_setting = setting;
            // With no can-execute predicate, the command stays enabled.
            m_launchUrlCommand = new RelayCommand(LaunchUrl);
            m_linkProcess = linkProcess;
        }

        public void Dispose()
        {
        }

        public bool Validate(bool forceErrorPopup = false)
        {
            return true; // nothing to do
        }

        private void LaunchUrl()
        {
            // An empty value string starts nothing; a non-empty one goes to TryStart with null as
            // its second argument.
            if (!(m_setting.Value.ToString().Equals(String.Empty)))
            {
                m_linkProcess.TryStart(m_setting.Value.ToString(), null);
            }
        }
    }
}
