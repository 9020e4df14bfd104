/*
 * Fills a tab with links to documentation for one device and opens a link when a user picks it. A
 * FAQ link from the device's support page comes first. Manual links loaded asynchronously from the
 * unit service follow, with their server titles cleaned of control characters and mapped to
 * localized names when recognised. A generic product-support link is added only if the list ends
 * up empty. The collection is shared with WPF bindings through a lock, so it can be filled while
 * the view is bound to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Service.Utility;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.UnitService;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public class ManualsTabViewModel : GalaSoft.MvvmLight.ViewModelBase, IManagementTab
    {
        /// <summary>
        /// WPF pack URI prefix for images compiled into the application's Resources/Graphics
        /// folder.
        /// </summary>
        private const string RelativeGraphicPath = "pack://application:,,,/Resources/Graphics/";
        private static readonly string TabIconPath = RelativeGraphicPath + "Express_Tab_Icon_Book_Black.png";
        private static readonly string TabHighlightIconPath = RelativeGraphicPath + "Express_Tab_Icon_Book_Highlight.png";
        private static readonly string TabSelectedIconPath = RelativeGraphicPath + "Express_Tab_Icon_Book_Normal.png";
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        
        private readonly ILinkProcess m_linkProcess;
        private readonly IUnitService _unitService;
        /// <summary>
        /// Lock registered with BindingOperations so that WPF and LoadAsync take the same lock when
        /// they touch Manuals.
        /// </summary>
        private readonly object m_manualsLock = new object();

        public event Action<IManagementTab> SelectionRequested;

        public string Title => Properties.Resources.TabManuals;

        public string IconPath => TabIconPath;

        public string IconHighlightPath => TabHighlightIconPath;

        public string IconSelectedPath => TabSelectedIconPath;

        public ManageTabs TabType => ManageTabs.Manuals;

        public ObservableCollection<IHyperlink> Manuals { get; }

        public IClientDevice Device { get; }

        public RelayCommand<IHyperlink> OpenManualCommand { get; private set; }

        public ManualsTabViewModel(IClientDevice device, ILinkProcess linkProcess, IUnitService unitService)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (linkProcess == null)
            {
                throw new ArgumentNullException(nameof(linkProcess));
            }

            this.Device = device;

            m_linkProcess = linkProcess;
            _unitService = unitService;

            Manuals = new ObservableCollection<IHyperlink>();
            // After this call, the WPF collection view takes m_manualsLock before reading Manuals,
            // which lets Add run after an await resumes.
            BindingOperations.EnableCollectionSynchronization(Manuals, m_manualsLock);

            OpenManualCommand = new RelayCommand<IHyperlink>(StartOpenManual);

            // The task is not awaited, so the constructor returns at once and Manuals fills in as
            // the service answers.
            LoadAsync();
        }

        public void OnSelected()
        {

        }

        private async Task LoadAsync()
        {
            // This runs synchronously inside the constructor, so the FAQ entry is present before
            // any await.
            if (Device.Device.SupportPageUrl != null)
            {
                Manuals.Add(new Hyperlink(Properties.Resources.FAQTitle, Device.Device.SupportPageUrl));
            }

            try
            {
                var manuals = await _unitService.GetUnitManualsAsync();
                // Service items become Hyperlink objects first so that TranslateManuals can work
                // on their titles.
                foreach (var item in TranslateManuals(manuals.Select(i => new Hyperlink(i.Name, i.Url))))
                {
                    lock (m_manualsLock)
                    {
                        Manuals.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed service call is only logged; the FAQ link, if any, stays, and the
                // fallback check below still runs.
                Logger.Warn(ex, "Failed to load Unit Manuals");
            }

            // The fallback appears only when there is no support-page link and the service
            // returned nothing or failed.
            if (Manuals.Count == 0)
            {
                lock (m_manualsLock)
                {
                    Manuals.Add(new Hyperlink(Properties.Resources.DorlerenProductSupport, new Uri("https://vendor.example/support")));
                }
            }
        }

        /// <summary>
        /// Returns a new list in input order, with each title cleaned and mapped to a localized
        /// resource string when it matches a known English title exactly.
        /// </summary>
        private static List<IHyperlink> TranslateManuals(IEnumerable<IHyperlink> manuals)
        {
            List<IHyperlink> returnItems = new List<IHyperlink>();
            foreach (var link in manuals)
            {
                // Example: "Quick Start Guide\r\n" loses CR and LF, trims to "Quick Start Guide"
                // and becomes ManualsQuickStartGuide. A title such as "Setup Notes" matches no
                // case and keeps its cleaned text.
                var name = ReplaceControlCharacters(link.Description).Trim();
                switch (name)
                {
                    case "Bike Mount Instructions":
                        name = Properties.Resources.ManualsBikeMountInstructions;
                        break;
                    case "Declaration of Conformity":
                        name = Properties.Resources.ManualsDeclarationOfConformity;
                        break;
                    case "End User License Agreement":
                        name = Properties.Resources.ManualsEULA;
                        break;
                    case "Instructions":
                        name = Properties.Resources.ManualsInstructions;
                        break;
                    case "Important Safety and Product Information":
                        name = Properties.Resources.ManualsImportantSafetyInfo;
                        break;
                    case "Owner's Manual":
                        name = Properties.Resources.ManualsOwnersManual;
                        break;
                    case "Owner's Manual (PDF)":
                        name = Properties.Resources.ManualsOwnersManualPdf;
                        break;
                    case "Owner's Manual (Web)":
                        name = Properties.Resources.ManualsOwnersManualWeb;
                        break;
                    case "Quick Start Guide":
                        name = Properties.Resources.ManualsQuickStartGuide;
                        break;
                    case "Quick Start Manual":
                        name = Properties.Resources.ManualsQuickStartManual;
                        break;
                    default:
                        break;
                }

                // The URL is copied unchanged; only the display text is replaced.
                IHyperlink manual = new Hyperlink(name, link.Url);
                returnItems.Add(manual);
            }
            return returnItems;
        }

        private static string ReplaceControlCharacters(string stringToReplace)
        {
            // Create a string builder object
            var builder = new StringBuilder();
                   
            // Removes every char.IsControl character, including tab, CR and LF, rather than
            // replacing it with a space, so "A\tB" becomes "AB".
            foreach (var currentCharacter in stringToReplace.ToCharArray().Where(c => !char.IsControl(c)))
            {
                builder.Append(currentCharacter);                               
            }
            return builder.ToString();
        }       

        private void StartOpenManual(IHyperlink manual)
        {
            // AbsoluteUri requires manual.Url to be an absolute Uri. TryStart's result is ignored,
            // so a link that fails to open gives no feedback here.
            m_linkProcess.TryStart(manual.Url.AbsoluteUri);
        }
    }
}
