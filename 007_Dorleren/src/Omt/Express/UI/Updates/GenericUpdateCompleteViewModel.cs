/*
 * Presents the final step of an update flow: a title built from the step counters and a list of
 * instruction items read from a JSON resource embedded in the assembly. Which resource is read
 * depends on the device's capabilities. A device without the checked capability has no resource,
 * and IsDeviceSupported reports false for it. Items are added asynchronously to the observable
 * collection after the constructor returns. DoneCommand completes the step through the base class,
 * and NavigateToUriCommand opens a link item's address through the link process.
 */
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Net;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class GenericUpdateCompleteViewModel : Completable<UpdateData>
    {
        private readonly IClientDevice m_device;
        private readonly ILinkProcess m_linkProcess;
        private readonly UpdateConfig m_updateConfig;

        public ICommand DoneCommand { get; }
        public ObservableCollection<UpdateCompleteItem> Items { get; }
        public ICommand NavigateToUriCommand { get; }
        public string Title { get; }
        public GenericUpdateCompleteViewModel(IClientDevice clientDevice, ILinkProcess linkProcess, UpdateConfig updateConfig)
        {
            
            m_device = clientDevice ?? throw new ArgumentNullException(nameof(clientDevice));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_updateConfig = updateConfig ?? throw new ArgumentNullException(nameof(updateConfig));
            DoneCommand = new RelayCommand(this.OnCompleted);
            Items = new ObservableCollection<UpdateCompleteItem>();
            NavigateToUriCommand = new RelayCommand<Uri>(NavigateToUri);
            // CurrentStepGroup is zero-based, so one is added for display. E.g. group 1 of 3 fills
            // the format with 2 and 3, plus the ready-to-install text.
            Title = string.Format(Resources.StepTitleFormat, (m_updateConfig.CurrentStepGroup + 1), m_updateConfig.TotalStepGroups, Resources.ReadyToInstall);

            // The load is started but not awaited, so the constructor returns before any items are
            // added and the list can be empty at first.
            LoadDataAsync();
        }

        internal static bool IsDeviceSupported(IClientDevice device)
        {
            return GetResourceForDevice(device) != null;
        }

        /// <summary>
        /// Returns the base name of the JSON resource for the device, or null when the device lacks
        /// the one capability checked; IsDeviceSupported treats null as unsupported.
        /// </summary>
        private static string GetResourceForDevice(IClientDevice device)
        {
            string ret = null;
            if (device.Capabilities.IsTalvedexAOEM) 
            {
                ret = "TalvedexMarketSegment";
            }
            return ret;
        }

        private async Task LoadDataAsync()
        {
            var market = GetResourceForDevice(m_device);
            // A null market concatenates as an empty string, so a name is still formed and the
            // lookup below decides whether anything is loaded.
            var resource = "Dorleren.Omt.Express.Resources.Json." + market + ".json";

            // Discern if "market.json" file exists in expected JSON resource folder
            var assembly = Assembly.GetExecutingAssembly();
            // Checking the resource names first keeps a missing name from reaching
            // GetManifestResourceStream, which returns null for it. When the name is absent, Items
            // stays empty.
            bool resourceFound = assembly.GetManifestResourceNames()
                            .Any(rr => rr == resource);

            if (resourceFound)
            {
                using (var data = assembly.GetManifestResourceStream(resource))
                using (var reader = new StreamReader(data))
                {
                    // The resource must hold a JSON array of objects with IsNumbered, Text and
                    // Uri; the items are appended in array order.
                    UpdateCompleteItem[] resourceItem = JsonConvert.DeserializeObject<UpdateCompleteItem[]>(await reader.ReadToEndAsync(), Dorleren.Omt.Service.DefaultJsonSerializerSettings.Settings);

                    foreach (UpdateCompleteItem item in resourceItem)
                    {
                        Items.Add(item);
                    }
                }
            }
            
        }

        private void NavigateToUri(Uri uri)
        {
            // Uses AbsoluteUri, so a Uri bound from a link item must be absolute; the result of
            // TryStart is not used here.
            this.m_linkProcess.TryStart(uri.AbsoluteUri);
        }

        /// <summary>
        /// Shape of one entry in the JSON resource. The template selector reads IsNumbered and Uri
        /// to choose how the entry is shown.
        /// </summary>
        public class UpdateCompleteItem
        {
            public bool IsNumbered { get; set; }

            public string Text { get; set; }

            public Uri Uri { get; set; }
        }
    }
}
