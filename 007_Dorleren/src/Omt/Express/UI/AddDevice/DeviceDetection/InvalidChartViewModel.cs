/*
 * Represents a detected chart that cannot be used, identified by its Gma string, which also serves
 * as its identifier. Its one command opens the customer-care support page through the link
 * process.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class InvalidChartViewModel : ViewModelBase, IMarineChartViewModel
    {
        private readonly ILinkProcess m_linkProcess;
        public string Gma { get; }
        public string Identifier => Gma;
        public ICommand ContactCustomerCareCommand { get; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Never reports processing; this model starts no work.
        /// </summary>
        public bool IsProcessing => false;
        public InvalidChartViewModel(ILinkProcess linkProcess, string gma)
        {
            m_linkProcess = linkProcess;
            Gma = gma;
            ContactCustomerCareCommand = new RelayCommand(() => m_linkProcess.TryStart("http://vendor.example/support"));
            IsEnabled = true;
        }
    }
}
