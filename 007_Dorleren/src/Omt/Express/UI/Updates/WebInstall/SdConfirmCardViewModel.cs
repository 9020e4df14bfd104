/*
 * Asks the user whether content named by the caller should go onto the device's SD or microSD
 * card. The constructor builds the message from the card type and device model, and the three
 * commands end the step: Cancel aborts it, while Don't Use and Continue complete it with
 * CanUseSdCard set to false or true.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Device;
using GalaSoft.MvvmLight.Command;
using Networking.Omt.Dto.UnitService;
using System;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    public class SdConfirmCardViewModel : Completable, INavigateAware
    {
        public string ConfirmationMessage { get; }
        public ICommand CancelCommand { get; }
        public ICommand DontUseCommand { get; }
        public ICommand ContinueCommand { get; }
        public bool CanGoBack => false;
        public bool CanGoBackToRoot => true;
        public bool CanUseSdCard { get; private set; }

        /// <summary>
        /// Empty accessors discard every handler, so this event is never raised.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            add { }
            remove { }
        }

        public SdConfirmCardViewModel(IClientDevice device, string contentName)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            // Required because CreateMessage casts Device to IDeviceDetails to read its expansion
            // type.
            if (device.Device == null) throw new ArgumentException("Device must have details");


            ConfirmationMessage = CreateMessage(contentName, device);

            // Starts as true before the user picks a command.
            CanUseSdCard = true;

            CancelCommand = new RelayCommand(OnCancel);
            DontUseCommand = new RelayCommand(OnDontUse);
            ContinueCommand = new RelayCommand(OnContinue);
        }

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // Navigating away is always allowed.
            return true;
        }

        private void OnCancel()
        {
            OnAborted();
        }

        private void OnDontUse()
        {
            CanUseSdCard = false;
            OnCompleted();
        }

        private void OnContinue()
        {
            CanUseSdCard = true;
            OnCompleted();
        }

        private string CreateMessage(string contentName, IClientDevice device)
        {
            // Only MicroSd selects the microSD wording; every other expansion type uses the plain
            // SD card wording.
            var deviceType = ((IDeviceDetails)device.Device).ExpansionType == ExpansionType.MicroSd
                                 ? Resources.AMicroSDCard
                                 : Resources.AnSDCard;

            var inserted = ((IDeviceDetails)device.Device).ExpansionType == ExpansionType.MicroSd
                               ? Resources.TheMicroSDCard
                               : Resources.TheSDCard;

            // Format arguments in order: the card phrase, device model, content name, then the
            // card phrase used for the inserted card.
            return string.Format(Resources.SDDetectedMessage, deviceType, device.Model, contentName, inserted);
        }
    }
}
