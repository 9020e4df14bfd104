/*
 * Drives the add-device help pages as a stack of help items that starts at AddDeviceHelpItem.Root,
 * with ActiveHelpPage showing the top item. Selecting an item pushes it, except for marine and
 * charts, which navigates to the vessel page instead. For an ANT device item, it first checks the
 * ANT stick and, if the stick is not available, also navigates to the ANT help page. Back pops
 * items until only the root is left and then leaves the page. When navigation returns here with an
 * ANT item on top and the stick still unavailable, the view model backs out of that item.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.Features.OwnedInstances;
using DeviceManagement;
using DeviceManagement.Ant;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.AddVessel;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public class AddDeviceHelpViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// The stack is never empty. The constructor pushes the root, and Back pops only when more
        /// than one item remains, so Peek in ActiveHelpPage does not throw.
        /// </summary>
        private readonly Stack<AddDeviceHelpItem> m_addDeviceHelpItems;
        private readonly IDeviceService m_deviceService;
        private readonly INavigationService m_navigationService;
        private readonly Func<AddDeviceHelpItem, Owned<ANTHelpViewModel>> m_antHelpVmFunc;
        public AddDeviceHelpItem ActiveHelpPage => m_addDeviceHelpItems.Peek();
        public System.Windows.Input.ICommand BackCommand { get; }
        public System.Windows.Input.ICommand ItemSelectedCommand { get; }
        public System.Windows.Input.ICommand SearchAgainCommand { get; }

        public AddDeviceHelpViewModel(INavigationService navigationService, IDeviceService deviceService, Func<AddDeviceHelpItem, Owned<ANTHelpViewModel>> antHelpVmFunc)
        {
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_antHelpVmFunc = antHelpVmFunc ?? throw new ArgumentNullException(nameof(antHelpVmFunc));
            m_addDeviceHelpItems = new Stack<AddDeviceHelpItem>();
            m_addDeviceHelpItems.Push(AddDeviceHelpItem.Root);
            ItemSelectedCommand = new AsyncCommand<AddDeviceHelpItem>(ItemSelectedAsync);
            BackCommand = new RelayCommand(Back);
            SearchAgainCommand = new AsyncCommand(SearchAgainAsync);
            // This handler stays hooked until Dispose unhooks it.
            m_navigationService.CurrentPageChanged += NavigationServiceOnCurrentPageChanged;
        }

        public void Dispose()
        {
            m_navigationService.CurrentPageChanged -= NavigationServiceOnCurrentPageChanged;
        }

        private void Back()
        {
            // With a stack of Root then X, Back pops X and shows Root. With just Root, it leaves
            // the page through the navigation service instead.
            if (m_addDeviceHelpItems.Count > 1)
            {
                m_addDeviceHelpItems.Pop();
                RaisePropertyChanged(nameof(ActiveHelpPage));
            }
            else
            {
                m_navigationService.GoBack();
            }
        }

        private async Task ItemSelectedAsync(AddDeviceHelpItem item, CancellationToken token)
        {
            // Marine and charts is never pushed, so the help stack is unchanged when it is
            // selected.
            if (item == AddDeviceHelpItem.MarineAndCharts)
            {
                m_navigationService.Navigate<AddVesselViewModel>();
                return;
            }

            if (item.IsAntDevice)
            {
                // The ANT check completes before the push below, so ActiveHelpPage changes only
                // after the status is known.
                var antStickStatus = await m_deviceService.GetAntStickStatusAsync();
                if (antStickStatus != AntStickStatus.Available)
                {
                    m_navigationService.Navigate(m_antHelpVmFunc(item));
                }
            }

            // The ANT item is pushed even after navigating to the ANT help page. When the user
            // comes back here, the CurrentPageChanged handler sees an ANT item on top and checks
            // the stick again.
            m_addDeviceHelpItems.Push(item);
            RaisePropertyChanged(nameof(ActiveHelpPage));
        }

        /// <summary>
        /// This is async void because it is an event handler, so the navigation service does not
        /// wait for the status check to finish.
        /// </summary>
        private async void NavigationServiceOnCurrentPageChanged(object sender, object o)
        {
            // When this page becomes current again while an ANT device page is active
            // and the ANT stick is not available, go back.
            if (o == this && m_addDeviceHelpItems.Peek().IsAntDevice)
            {
                var antStickStatus = await m_deviceService.GetAntStickStatusAsync();
                if (antStickStatus != AntStickStatus.Available)
                {
                    Back();
                }
            }
        }
        
        private async Task SearchAgainAsync(CancellationToken token)
        {
            // Jumps back to the device detection page so detection runs again, skipping any help
            // pages in between.
            m_navigationService.GoBackToType(typeof(DeviceDetectionViewModel));
        }
    }
}
