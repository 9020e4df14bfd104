/*
 * Backs a dialog shown after a voucher redemption. At construction it reads an install path from
 * the local-machine registry once. That path sets the button caption and decides whether the open
 * command launches the installed program or sends the user to a culture-specific download page.
 * Either way, the command then sets DidOpenBaseCamp and notifies bindings.
 */
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using NLog;
using System;
using System.Globalization;
using System.IO;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection
{
    public class BirdsEyeRedeemedViewModel: DialogViewModelBase
    {
        private const string BaseCampKeyPath = @"SOFTWARE\Dorleren\Applications\BaseCamp";
        private readonly ILinkProcess m_linkProcess;
        private readonly string m_baseCampPath;

        public RelayCommand OkCommand { get; }
        public RelayCommand OpenBaseCampCommand { get; }
        public string OpenBaseCampString { get; }
        public bool DidOpenBaseCamp { get; set; }

        public BirdsEyeRedeemedViewModel(ILinkProcess linkProcess)
        {
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_baseCampPath = GetBaseCampPath();
            OkCommand = new RelayCommand(CloseDialog);
            OpenBaseCampCommand = new RelayCommand(OpenBaseCamp);
            OpenBaseCampString = string.IsNullOrWhiteSpace(m_baseCampPath) ? Properties.Resources.InstallBaseCamp : Properties.Resources.LaunchBaseCamp;
        }

        /// <summary>
        /// Returns an empty string when the key is missing, when the InstallDir value is absent or
        /// names no existing file, or when reading throws. Failures are logged at Info level and
        /// not rethrown.
        /// </summary>
        private string GetBaseCampPath()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(BaseCampKeyPath);
                if (key != null)
                {
                    var path = (string)key.GetValue("InstallDir");
                    return File.Exists(path) ? path : string.Empty;
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Info(e, "Failed to retrieve BaseCamp installation directory from the registry.");
            }

            return string.Empty;
        }

        private void OpenBaseCamp()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(m_baseCampPath))
                {
                    // The current culture name, such as en-US, becomes a path segment of the
                    // download address.
                    string url = $@"https://www.vendor.example/{CultureInfo.CurrentCulture.Name}/shop/downloads/basecamp";
                    _ = m_linkProcess.TryStart(url);
                }
                else
                {
                    System.Diagnostics.Process.Start(m_baseCampPath);
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e, "Failed to open BaseCamp.");
            }

            // This is set after the try/catch, so it becomes true even when the launch threw.
            DidOpenBaseCamp = true;
            RaisePropertyChanged(() => DidOpenBaseCamp);
        }
    }
}
