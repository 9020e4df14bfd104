/*
 * Lists optional software updates and language packs for one device, lets the user select some,
 * and installs the selection. On construction it loads both lists in parallel into two observable
 * collections and wraps the load in a TaskAdapter for the view. It also hooks each item's
 * PropertyChanged so that HasSelectedItems is re-raised when a selection changes. InstallAsync
 * checks the device connection and asks for acceptance of any new EULAs. It then starts one
 * operation per selected update and hands the completion tasks to a progress dialog built by the
 * injected factory. On success the installed items are removed and a success banner is added;
 * otherwise an error banner is added when a task faulted, and unfinished operations are cancelled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Language;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Language;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Service.Shared.Locale;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public class OptionalUpdatesViewModel : ViewModelBase
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IClientDevice m_device;
        private readonly IUpdateService m_updateService;
        private readonly INavigationService m_navigationService;
        private readonly IEulaServiceAgent m_eulaAgent;
        private readonly IOperationService m_operationService;
        private readonly OperationProgressViewModel.Factory m_progressDialogFactory;
        private readonly IDeviceService m_deviceService;
        private readonly INotificationManager m_notificationManager;

        /// <summary>
        /// Assigned once, in the constructor, through Set, so the view is notified when the wrapper
        /// appears.
        /// </summary>
        private TaskAdapter m_loadingTask;
        private readonly ObservableCollection<DetailedItem> m_otherItems;
        private readonly ObservableCollection<DetailedItem> m_languageItems;

        public ObservableCollection<DetailedItem> OtherItems
        {
            get { return m_otherItems; }
        }

        public ObservableCollection<DetailedItem> LanguageItems
        {
            get { return m_languageItems; }
        }

        public TaskAdapter LoadingTask
        {
            get { return m_loadingTask; }
            private set { Set(() => LoadingTask, ref m_loadingTask, value); }
        }

        public AsyncCommand InstallCommand { get; private set; }

        /// <summary>
        /// This value is computed on every read and has no backing field, so changes must be raised
        /// explicitly: by OnItemPropertyChanged and after an install.
        /// </summary>
        public bool HasSelectedItems
        {
            get
            {
                return m_languageItems.Any(x => x.IsSelected) || m_otherItems.Any(x => x.IsSelected);
            }
        }

        /// <summary>
        /// ShowLanguageFiles and ShowOtherFiles are computed from the collection counts; collection
        /// changes alone do not raise them, so LoadUpdates and InstallAsync raise them by hand.
        /// </summary>
        public bool ShowLanguageFiles
        {
            get
            {
                return m_languageItems.Count > 0;
            }
        }

        public bool ShowOtherFiles
        {
            get
            {
                return m_otherItems.Count > 0;
            }
        }

        public OptionalUpdatesViewModel(
            IClientDevice device, 
            INavigationService navService, 
            IUpdateService updateService, 
            IOperationService operationService, 
            IEulaServiceAgent eulaAgent, 
            IDeviceService deviceService, 
            OperationProgressViewModel.Factory progressDialogFactory, 
            INotificationManager notificationManager)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (navService == null)
            {
                throw new ArgumentNullException("navService");
            }

            if (updateService == null)
            {
                throw new ArgumentNullException("updateService");
            }

            if (operationService == null)
            {
                throw new ArgumentNullException("operationService");
            }

            if (eulaAgent == null)
            {
                throw new ArgumentNullException("eulaAgent");
            }

            if (progressDialogFactory == null)
            {
                throw new ArgumentNullException("progressDialogFactory");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException("notificationManager");
            }

            m_device = device;
            m_navigationService = navService;
            m_updateService = updateService;
            m_operationService = operationService;
            m_eulaAgent = eulaAgent;
            m_progressDialogFactory = progressDialogFactory;
            m_deviceService = deviceService;
            m_notificationManager = notificationManager;

            m_otherItems = new ObservableCollection<DetailedItem>();
            m_languageItems = new ObservableCollection<DetailedItem>();
            // The handlers are attached before any item is added, so every item added later gets
            // its PropertyChanged hooked.
            m_otherItems.CollectionChanged += OnItemsCollectionChanged;
            m_languageItems.CollectionChanged += OnItemsCollectionChanged;

            // Loading starts immediately with no cancellation; failures surface through the task
            // held by LoadingTask.
            LoadingTask = new TaskAdapter(LoadUpdates(CancellationToken.None));

            InstallCommand = new AsyncCommand(InstallAsync, null);
        }

        private async Task LoadUpdates(CancellationToken token)
        {
            // Both requests use the same locale and allow cached responses.
            var swRequest = new SoftwareUpdateRequest
            {
                Device = m_device.Device,
                Locale = LocaleHelper.GetDorlerenLocale(false),
                CacheLevel = RequestCacheLevel.AllowCache
            };

            var swTask = m_updateService.GetSoftwareUpdatesAsync(swRequest);

            var lpRequest = new LanguagePackRequest(m_device.Device, LocaleHelper.GetDorlerenLocale(false), RequestCacheLevel.AllowCache);
            var lpTask = m_updateService.GetLanguagePacksAsync(lpRequest);

            // The two requests run concurrently; if either fails, the await throws before either
            // collection is touched.
            await Task.WhenAll(swTask, lpTask);

            m_languageItems.Clear();
            // Items are wrapped first and then sorted by the wrapper's Name, which for a language
            // pack is the locale display name rather than the raw DisplayName.
            foreach (DetailedItem key in from x in lpTask.Result.Updates
                select new DetailedItem(x) into x
                orderby x.Name
                select x)
            {
                m_languageItems.Add(key);
            }

            m_otherItems.Clear();
            foreach (ISoftwareUpdate iSoftwareUpdate in from x in swTask.Result.Updates
                where ((int) x.ChangeSeverity) <= 1 && string.IsNullOrWhiteSpace(x.Locale)
                orderby x.DisplayName
                select x)
            {
                m_otherItems.Add(new DetailedItem(iSoftwareUpdate));
            }

            RaisePropertyChanged(() => ShowLanguageFiles);
            RaisePropertyChanged(() => ShowOtherFiles);
        }

        private async Task InstallAsync(CancellationToken token)
        {
            // Selections are copied into lists so that the Contains checks after installation use
            // a fixed snapshot; the lazy queries would otherwise reflect later changes to
            // IsSelected.
            var otherItems = m_otherItems.Where(x => x.IsSelected).Select(x => x.SoftwareUpdate);
            List<ISoftwareUpdate> softwareUpdates = new List<ISoftwareUpdate>();
            softwareUpdates.AddRange(otherItems);
            var languageItems = m_languageItems.Where(x => x.IsSelected).Select(x => x.LanguagePackUpdate);
            List<LanguagePackUpdate> languagePacks = new List<LanguagePackUpdate>();
            languagePacks.AddRange(languageItems);
            // With nothing selected the method does nothing, not even the property raises at the
            // end.
            if (softwareUpdates.Any() || languagePacks.Any())
            {
                // Installation continues only if the device reports ready or the not-connected
                // modal returns true.
                if (!await m_device.IsCommunicationReadyAsync(m_deviceService) && !m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic))
                {
                    return;
                }

                List<Uri> eulaUrls = new List<Uri>();
                eulaUrls.AddRange(softwareUpdates.SelectMany(x => x.EulaUrls));
                eulaUrls.AddRange(languagePacks.SelectMany(x => x.EulaUrls));
                // EULA links from both kinds of update are offered together; if they are not
                // accepted, nothing starts, but the Show properties are still raised below.
                if (m_eulaAgent.AcceptNewEulas(eulaUrls))
                {
                    Logger.Info("Starting optional update install");

                    List<Task> updateTasks = new List<Task>();

                    var swOperations = from sw in softwareUpdates
                        select new UpdateSoftwareRequest { 
                            Device = m_device.Device, 
                            Update = sw 
                        };

                    foreach (UpdateSoftwareRequest request in swOperations)
                    {
                        // Each operation is started here, before the progress dialog exists, so
                        // the dialog only observes completion through the tasks.
                        StartOperationResponse response = m_operationService.StartSoftwareUpdate(request);
                        OperationsRequest opsRequest = new OperationsRequest(response.Token);
                        updateTasks.Add(m_operationService.WhenCompleteAsync(opsRequest));
                    }

                    // Language packs follow the same pattern: start the install, then wait on
                    // completion by the returned token; ToList starts them all at this point.
                    updateTasks.AddRange((from lp in languagePacks
                        select new InstallLanguagePackRequest
                        {
                            Device = m_device.Device,
                            Update = lp
                        } into lpRequest
                        select m_operationService.StartInstallLanguagePack(lpRequest) into response
                        select m_operationService.WhenCompleteAsync(new OperationsRequest(response.Token))).ToList());

                    try
                    {
                        // The factory takes its arguments as tasks, body and title, so Installing
                        // is the body text and OptionalUpdatesHeader is the title.
                        OperationProgressViewModel viewModel = m_progressDialogFactory(updateTasks, Resources.Installing, Resources.OptionalUpdatesHeader);
                        if (m_navigationService.ShowModal(viewModel, false, ModalType.Generic))
                        {
                            // Matches are gathered into lists first, because removing from an
                            // ObservableCollection while enumerating it would throw.
                            var removedOthers = new List<DetailedItem>();
                            removedOthers.AddRange(from x in m_otherItems
                                where softwareUpdates.Contains(x.SoftwareUpdate)
                                select x);
                            var removedLanguages = new List<DetailedItem>();
                            removedLanguages.AddRange(from x in m_languageItems
                                where languagePacks.Contains(x.LanguagePackUpdate)
                                select x);

                            // Each removal raises CollectionChanged, which unhooks the item's
                            // PropertyChanged handler.
                            foreach (var item in removedOthers)
                            {
                                m_otherItems.Remove(item);
                            }

                            foreach (var item in removedLanguages)
                            {
                                m_languageItems.Remove(item);
                            }

                            NotificationBanner notification = NotificationBanner.CreateDeviceNotification(
                                NotificationType.WorkStatus, 
                                NotificationDisplayType.Success, 
                                Resources.UpdatesComplete, 
                                m_device.UnitId, 
                                null,
                                NotificationPriorityLevel.Normal);
                            m_notificationManager.AddNotification(notification);
                        }
                        else
                        {
                            // Only faulted tasks produce the error banner; tasks that were merely
                            // cancelled have IsFaulted false and add no banner.
                            if (updateTasks.Any(x => x.IsFaulted))
                            {
                                NotificationBanner errorNotification = NotificationBanner.CreateDeviceNotification(
                                    NotificationType.WorkStatus,
                                    NotificationDisplayType.Error, 
                                    Resources.UnableToInstallNotification, 
                                    m_device.UnitId, 
                                    null,
                                    NotificationPriorityLevel.Normal);
                                m_notificationManager.AddNotification(errorNotification);
                            }

                            // if steps failed to complete (or were cancelled), also cancel remaining steps if still running
                            if (updateTasks.Any(x => !x.IsCompleted))
                            {
                                m_operationService.CancelAllOperations();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from building or showing the dialog, or from adding
                        // notifications, are logged and not rethrown, so the property raises below
                        // still run.
                        Logger.Error(ex, string.Empty);
                    }
                }

                // These raises run after every attempt, whether it succeeded, failed, was declined
                // or was never started for lack of connection.
                RaisePropertyChanged(() => ShowLanguageFiles);
                RaisePropertyChanged(() => ShowOtherFiles);
                RaisePropertyChanged(() => HasSelectedItems);
            }
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The casts rely on both collections holding only DetailedItem instances, which their
            // element type guarantees.
            if (e.NewItems != null)
            {
                foreach (object obj in e.NewItems)
                {
                    ((DetailedItem)obj).PropertyChanged += OnItemPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (object obj in e.OldItems)
                {
                    ((DetailedItem)obj).PropertyChanged -= OnItemPropertyChanged;
                }
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on an item, not only IsSelected, re-raises HasSelectedItems.
            if (sender is DetailedItem)
            {
                RaisePropertyChanged(() => HasSelectedItems);
            }
        }

        /// <summary>
        /// Wraps either a software update or a language pack: each constructor sets exactly one of
        /// SoftwareUpdate and LanguagePackUpdate and leaves the other null.
        /// </summary>
        public class DetailedItem : ObservableObject
        {
            private bool m_isSelected;

            // Properties
            public string Name { get; private set; }

            public bool IsSelected
            {
                get
                {
                    return m_isSelected;
                }
                set
                {
                    // Set raises PropertyChanged only when the value actually changes, and that is
                    // what OnItemPropertyChanged reacts to.
                    Set(() => IsSelected, ref m_isSelected, value);
                }
            }

            public long Size { get; private set; }

            public ISoftwareUpdate SoftwareUpdate { get; private set; }

            public LanguagePackUpdate LanguagePackUpdate { get; private set; }

            // Constructor
            public DetailedItem(ISoftwareUpdate sw)
            {
                Name = sw.DisplayName;
                // A missing download size is shown as 0.
                Size = sw.Downloadable.Size.GetValueOrDefault();
                SoftwareUpdate = sw;
            }

            public DetailedItem(LanguagePackUpdate lp)
            {
                Name = lp.DisplayName.GetLocaleDisplayName();
                // The nullable sums skip null sizes. For example, software sizes 100, null and 50
                // plus one addition of 20 give 150 + 20 = 170.
                Size = lp.SoftwareUpdates.Sum(x => x.Downloadable.Size).GetValueOrDefault() + 
                       lp.Additions.Sum(x => x.Size).GetValueOrDefault();
                LanguagePackUpdate = lp;
            }
        }
    }
}
