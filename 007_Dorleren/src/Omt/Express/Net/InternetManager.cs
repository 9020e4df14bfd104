using System;
using System.Net.NetworkInformation;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.Net
{
    /// <summary>
    /// Tells whether the computer has a network connection, and raises PropertyChanged when that
    /// changes, so the main window can show or dismiss its no-internet banner.
    /// </summary>
    public class InternetManager : ObservableObject, IDisposable
    {
        private bool m_isConnectedToInternet;

        public InternetManager()
        {
            m_isConnectedToInternet = NetworkInterface.GetIsNetworkAvailable();
            NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
        }

        public bool IsConnectedToInternet
        {
            get => m_isConnectedToInternet;
            private set => Set(ref m_isConnectedToInternet, value);
        }

        public void Dispose() => NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;

        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e) => IsConnectedToInternet = e.IsAvailable;
    }
}
