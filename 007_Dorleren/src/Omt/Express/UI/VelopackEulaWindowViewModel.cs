/*
 * Backs the license window. On construction it starts loading the license text for the user's
 * language over HTTP, with an English copy and then an embedded resource as fallbacks, and
 * publishes the result through License. Agreement and viewing state raise property changes for
 * binding. InstallCommand records the click and raises OnRequestClose so the window can close.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System;
using Dorleren.Omt.Express.Properties;
using System.Reflection;
using System.IO;
using System.Net;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight.Threading;
using Utilities;

namespace Dorleren.Omt.Express.UI
{
    public class VelopackEulaWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised only by InstallClick; the window handles it by closing itself.
        /// </summary>
        public event EventHandler OnRequestClose;

        private bool _isViewingLicense;

        /// <summary>
        /// Joins the localized version label with the application updater's version number.
        /// </summary>
        public string Version => $"{Resources.Version} {Dorleren.Omt.Express.Common.AppUpdater.Version}";
        public string License { get; set; }

        private bool _hasAgreedToLicense;
        public bool HasAgreedToLicense
        {
            get
            {
                return _hasAgreedToLicense;
            }
            set
            {
                // MvvmLight's Set raises PropertyChanged only when the value actually changes.
                Set(ref _hasAgreedToLicense, value);
            }
        }

        public bool IsViewingLicense
        {
            get
            {
                return _isViewingLicense;
            }
            set
            {
                Set(ref _isViewingLicense, value);
            }
        }

        /// <summary>
        /// Raises no change notification; the window reads it through EulaAcceptedAndContinued.
        /// </summary>
        public bool InstallClicked { get; set; }

        public TaskAdapter LoadingTask { get; }

        public RelayCommand LicenseCommand { get; }
        public RelayCommand InstallCommand { get; }

        public VelopackEulaWindowViewModel()
        {
            LicenseCommand = new RelayCommand(TermsAndConditionsClicked);
            InstallCommand = new RelayCommand(InstallClick);
            // LoadTask is called here, so loading begins as soon as the model is built. It
            // contains no await, so its network reads run on the constructing thread before the
            // TaskAdapter receives the finished task.
            LoadingTask = new TaskAdapter(LoadTask(), UiConstants.MiniumExecutionTimeShort);
        }

        public void TermsAndConditionsClicked()
        {
            IsViewingLicense = true;
        }

        public void InstallClick()
        {
            InstallClicked = true;

            // InstallClicked is set before the event is raised, so the flag is already true when
            // the window closes.
            OnRequestClose?.Invoke(this, EventArgs.Empty);
        }

        private async Task LoadTask()
        {
            var license = string.Empty;
            try
            {
                var sb = new StringBuilder();
                // ThreeLetterWindowsLanguageName picks the file per language, for example ENU for
                // English (United States).
                var uri = $"http://download.vendor.example/rmu_eulas/Vendor/Express/EULA_{CultureInfo.CurrentCulture.ThreeLetterWindowsLanguageName}.txt";

                // `1252` aka "Windows-1252" which is a close encoding for EN-US, see https://docs.microsoft.com/en-us/windows/win32/intl/code-page-identifiers
                Encoding encoding = Encoding.GetEncoding(1252);

                var request = WebRequest.Create(uri);
                request.Timeout = -1; // Don't timeout
                // No catch covers this first download, so a failure here skips the fallbacks.
                // License is then left empty by the finally block, and the returned task faults.
                using (var stream = request.GetResponse().GetResponseStream())
                {

                    using (var sr = new StreamReader(stream, encoding))
                    {
                        string line;
                        do
                        {
                            // The last ReadLine returns null at end of stream, and AppendLine
                            // still adds a line break for it, so the text always ends with one
                            // extra line break.
                            line = sr.ReadLine();
                            sb.AppendLine(line);

                        } while (line != null);
                    }
                }

                license = sb.ToString();

                // if we don't have a localized terms and conditions on our server then default to english
                if (string.IsNullOrEmpty(license))
                {
                    // Runs only when the text above is null or empty; any exception from the
                    // English download falls through to the copy embedded in the assembly.
                    try
                    {
                        var _sb = new StringBuilder();
                        var _uri = $"http://download.vendor.example/rmu_eulas/Vendor/Express/EULA_ENU.txt";

                        // `1252` aka "Windows-1252" which is a close encoding for EN-US, see https://docs.microsoft.com/en-us/windows/win32/intl/code-page-identifiers
                        Encoding _encoding = Encoding.GetEncoding(1252);

                        var _request = WebRequest.Create(_uri);
                        _request.Timeout = -1; // Don't timeout
                        using (var stream = _request.GetResponse().GetResponseStream())
                        {

                            using (var sr = new StreamReader(stream, _encoding))
                            {
                                string line;
                                do
                                {
                                    line = sr.ReadLine();
                                    _sb.AppendLine(line);

                                } while (line != null);
                            }
                        }

                        license = _sb.ToString();
                    }
                    catch
                    {
                        // if we can't get it from our server, we have it locally and fallback to that
                        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Dorleren.Omt.Express.EULA_ENU.txt"))
                        {
                            // `1252` aka "Windows-1252" which is a close encoding for EN-US, see https://docs.microsoft.com/en-us/windows/win32/intl/code-page-identifiers
                            using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding(1252)))
                            {
                                license = reader.ReadToEnd();
                            }
                        }
                    }
                }
            }
            finally
            {
                // The finally block publishes whatever text was obtained, or an empty string if
                // loading failed early. It also raises the notification that the License
                // auto-property does not raise itself.
                License = license;
                this.RaisePropertyChanged(nameof(License));
            }
        }
    }
}
