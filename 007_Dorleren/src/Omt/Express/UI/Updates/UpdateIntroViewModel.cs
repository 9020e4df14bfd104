/*
 * The title is the device's name, and the content info comes from the request's update group.
 * Construction starts loading a time estimate, which adds up the calculator's estimate for each
 * software and each device-bound map. The total is formatted with the time-remaining converter and
 * published through TimeEstimation. The load runs behind a TaskAdapter with a short minimum
 * duration. Continue asks the factory for a wizard for the same request and navigates to it.
 * Cancel navigates back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Converters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// The page before the update wizard: what is about to be installed on the device and about
    /// how long it takes. Continue opens the wizard for the request; Cancel goes back.
    /// </summary>
    public class UpdateIntroViewModel : ViewModelBase, ITitled
    {
        private readonly UpdateWizardRequest m_request;
        private readonly INavigationService m_navigationService;
        private readonly Func<UpdateWizardRequest, Owned<IWizardViewModel<ICompletable<UpdateData>>>> m_wizardFactory;
        private readonly IOperationEstimationCalculator m_estimationCalculator;
        private string m_timeEstimation;

        public UpdateIntroViewModel(
            UpdateWizardRequest request,
            INavigationService navigationService,
            Func<UpdateWizardRequest, Owned<IWizardViewModel<ICompletable<UpdateData>>>> wizardFactory,
            IOperationEstimationCalculator estimationCalculator)
        {
            // Only the request is null-checked; the other dependencies are stored as given.
            m_request = request ?? throw new ArgumentNullException(nameof(request));
            m_navigationService = navigationService;
            m_wizardFactory = wizardFactory;
            m_estimationCalculator = estimationCalculator;
            // Read once; later changes to the group don't refresh it.
            Content = request.UpdateGroup.GetContentDisplayInfo();
            ContinueCommand = new RelayCommand(OnContinue);
            CancelCommand = new RelayCommand(() => m_navigationService.GoBack());
            // LoadAsync starts before the constructor returns and uses m_estimationCalculator at
            // once, so that field must already be assigned above.
            LoadTask = new TaskAdapter(LoadAsync(), UiConstants.MiniumExecutionTimeShort);
        }

        public string Title => m_request.Device.FriendlyName;

        public ContentDisplayInfo Content { get; }

        public string TimeEstimation
        {
            get => m_timeEstimation;
            // Set raises change notification so the view shows the estimate once the load
            // finishes.
            private set => Set(ref m_timeEstimation, value);
        }

        public TaskAdapter LoadTask { get; }

        public ICommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }

        private async Task LoadAsync()
        {
            var group = m_request.UpdateGroup;
            var device = m_request.Device;
            // Starts at zero, so a group with no items reports a zero estimate.
            var estimate = TimeSpan.Zero;
            foreach (var software in group.Softwares)
            {
                // Estimates are awaited one after another, not in parallel.
                estimate += await m_estimationCalculator.GetSoftwareTimeEstimateAsync(device, software);
            }

            // Only maps whose install options include the device are counted; each call also gets
            // the map's completed bytes.
            foreach (var map in group.Maps.Where(m => m.InstallOptions.HasFlag(InstallationOptions.Device)))
            {
                estimate += await m_estimationCalculator.GetMapUpdateTimeEstimateAsync(device, map.MapUpdate, map.CompletedBytes);
            }

            // Formatted with the current culture so the text matches the user's settings.
            TimeEstimation = (string)new TimeRemainingConverter().Convert(estimate, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Each Continue asks the factory for a new owned wizard and passes it to navigation.
        /// </summary>
        private void OnContinue() => m_navigationService.Navigate(m_wizardFactory(m_request));
    }
}
