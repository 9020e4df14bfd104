/*
 * Drives a dialog that waits for a compatible device to be plugged in and returns it as the dialog
 * result. On construction it subscribes to the view provider's device-change and server-error
 * events. It then starts a search that switches the dialog to a timed-out state once the delay
 * passes. The first inserted StandardDeviceViewModel becomes the result and closes the dialog.
 * Cancel and a server error both cancel the dialog. IsTimedOut switches the title, body and
 * searching texts between the waiting resources and the no-devices resources.
 */
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class DlcAddDeviceViewModel : DialogViewModelBase<StandardDeviceViewModel>, IDisposable
    {
        /// <summary>
        /// Milliseconds, as passed to Task.Delay: 60000 gives a one-minute wait before the
        /// no-compatible-devices texts appear.
        /// </summary>
        private const int SearchTimeout = 60000;
        private readonly DlcCompatibleDeviceViewProvider m_viewProvider;
        private bool m_isTimedOut;
        
        public string TitleText => m_isTimedOut
                ? Resources.NoCompatibleDevices
                : Resources.PlugInDeviceTitle;

        public string BodyText => m_isTimedOut
            ? Resources.NoCompatibleDevicesBody
            : Resources.PlugInDeviceBody;

        public string SearchingText => m_isTimedOut
            ? Resources.NoCompatibleDevicesNote
            : Resources.WaitingToPlugIn;

        /// <summary>
        /// The three text properties are computed from m_isTimedOut, so after updating the flag the
        /// setter raises change notifications for each of them too.
        /// </summary>
        public bool IsTimedOut
        {
            get => m_isTimedOut;
            set
            {
                Set(() => IsTimedOut, ref m_isTimedOut, value);
                RaisePropertyChanged(nameof(TitleText));
                RaisePropertyChanged(nameof(BodyText));
                RaisePropertyChanged(nameof(SearchingText));
            }
        }

        public ICommand CancelCommand { get; }
        public ICommand SearchCommand { get; }
        
        #region Constructor

        public DlcAddDeviceViewModel(DlcCompatibleDeviceViewProvider viewProvider)
        {
            m_viewProvider = viewProvider ?? throw new ArgumentNullException(nameof(viewProvider));

            CancelCommand = new RelayCommand(this.Cancel);
            SearchCommand = new AsyncCommand(this.Search);
            m_viewProvider.ConnectedDevicesChanged += OnDeviceChanged;
            m_viewProvider.EncounteredServerError += OnViewProvideredEncountereredServerErrror;

            // Starting the search here means the timeout clock runs from the moment the view model
            // is created.
            SearchCommand.Execute(null);
        }

        #endregion

        public void Dispose()
        {
            UnregisterHandlers();
        }

        private void Cancel()
        {
            UnregisterHandlers();
            this.CancelDialog();
        }

        /// <summary>
        /// Resets to the waiting texts, then sets IsTimedOut only if the delay finishes. A
        /// cancelled token ends Task.Delay with an exception, so the flag stays false.
        /// </summary>
        private async Task Search(CancellationToken token)
        {
            IsTimedOut = false;
            
            //Delay before timeout
            await Task.Delay(SearchTimeout, token);

            IsTimedOut = true;
        }

        /// <summary>
        /// Detaches the device-change handler so that later insertions cannot set Result or close
        /// the dialog again. It is called from Dispose, Cancel, the insertion path and the
        /// server-error path.
        /// </summary>
        private void UnregisterHandlers()
        {
            m_viewProvider.ConnectedDevicesChanged -= OnDeviceChanged;
        }

        private void OnDeviceChanged(object sender, DetectedItemChangedArgs deviceChangedEventArgs)
        {
            // Only the first inserted item is examined, and only if it is a
            // StandardDeviceViewModel. An empty Inserted list or another type leaves the dialog
            // open and waiting.
            if (deviceChangedEventArgs.Inserted.FirstOrDefault() is StandardDeviceViewModel device)
            {
                Result = device;
                UnregisterHandlers();
                CloseDialog();
            }
        }

        private void OnViewProvideredEncountereredServerErrror(object sender, EventArgs e)
        {
            UnregisterHandlers();
            this.CancelDialog();
        }
    }
}
