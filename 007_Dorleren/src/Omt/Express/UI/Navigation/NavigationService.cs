/*
 * Keeps the app's page history as a stack of pages, each paired with the Autofac lifetime scope or
 * owned instance that built it, and shows modal dialogs and tool windows on top of that history.
 * Forward navigation asks the current page for consent, resolves the new view model from a child
 * of the nearest page scope, pushes it and runs one shared page-changed routine. Backward
 * navigation pops and disposes page scopes and runs the same routine. That routine moves the
 * back-button configuration handler to the top page, records telemetry, updates notifications and
 * tells the page it was shown. Resizable windows are tracked by view-model type until their Closed
 * event clears them, and device-removal messages can pop pages that need a connected device.
 */
using Autofac; 
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.DeviceHub;
using Dorleren.Omt.Express.UI.Help;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using GalaSoft.MvvmLight;
using Networking;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public class NavigationService : INavigationService, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The top of the stack is the page on screen and the bottom is the root page; the stack is
        /// also the lock object, and because Monitor locks are reentrant, CurrentPage and
        /// GetCurrentScope can be called by code that already holds it.
        /// </summary>
        private readonly Stack<PageScope> m_pageStack = new Stack<PageScope>();
        private readonly ILifetimeScope m_scope;
        private readonly INotificationManager m_notifManager;
        private readonly ActiveItem m_activeItem;
        private readonly ITelemetryClient m_telemetry;
        private readonly ISubService m_subService;
        private readonly IDeviceService m_deviceService;
        private readonly IUpdateService m_updateService;

        /// <summary>
        /// These are cached copies of the top page's back flags, changed only through the private
        /// setters so that NavigationConfigurationChanged fires on real changes.
        /// </summary>
        private bool m_canGoBack;
        private bool m_canGoBackToRoot;
        /// <summary>
        /// Keyed by the view-model type of each resizable window, so at most one window per type is
        /// tracked; entries are removed in OnWindowClose.
        /// </summary>
        private readonly Dictionary<Type, Window> m_openWindows;
        /// <summary>
        /// Holds the lifetime scopes created by ShowWindow, keyed the same way and disposed when
        /// the matching window closes.
        /// </summary>
        private readonly Dictionary<Type, ILifetimeScope> m_openScopes;

        public object CurrentPage
        {
            get
            {
                lock(m_pageStack)
                {
                    // Returns null on an empty stack; the cast only gives the conditional
                    // expression a type.
                    return (m_pageStack.Count == 0) ? (ViewModelBase) null : m_pageStack.Peek().Page;
                }
            }
        }

        public bool CanGoBack
        {
            get { return m_canGoBack; }
            // Both flags go into every event, so a listener always sees the full pair; assigning
            // an unchanged value raises nothing.
            private set
            {
                if (m_canGoBack != value)
                {
                    m_canGoBack = value;
                    NavigationConfigurationEventArgs e = new NavigationConfigurationEventArgs(m_canGoBack, m_canGoBackToRoot);
                    NavigationConfigurationChanged?.Invoke(this, e);
                }
            }
        }

        public bool CanGoBackToRoot
        {
            get { return m_canGoBackToRoot; }
            private set
            {
                if (m_canGoBackToRoot != value)
                {
                    m_canGoBackToRoot = value;
                    NavigationConfigurationEventArgs e = new NavigationConfigurationEventArgs(m_canGoBack, m_canGoBackToRoot);
                    NavigationConfigurationChanged?.Invoke(this, e);
                }
            }
        }

        /// <summary>
        /// Index 0 holds the type of the innermost open modal, because ShowModal inserts at the
        /// front.
        /// </summary>
        public IList<ModalType> CurrentModalTypes { get; }

        public event EventHandler<object> CurrentPageChanged;
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        public NavigationService(ILifetimeScope scope, INotificationManager notificationManager, ActiveItem activeItem, ITelemetryClient telemetry, ISubService subService, IDeviceService deviceService, IUpdateService updateService)
        {
            // Each dependency is required, and a null argument throws before the device
            // subscription is made.
            m_scope = scope ?? throw new ArgumentNullException(nameof(scope));
            m_notifManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_activeItem = activeItem ?? throw new ArgumentNullException(nameof(activeItem));
            m_telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));

            m_openWindows = new Dictionary<Type, Window>();
            m_openScopes = new Dictionary<Type, ILifetimeScope>();
            CurrentModalTypes = new List<ModalType>();

            // Monitor device removals to assure that the user is never on a page that requires a device
            // unexpectedly if it is removed
            m_subService.SubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessageAsync);
        }

        public void Dispose()
        {
            // Unsubscribes the same handler the constructor registered, so device messages stop
            // reaching a disposed service.
            m_subService.UnsubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessageAsync);
        }

        /// <summary>
        /// Returns false when the current page vetoes leaving, and throws when the stack holds one
        /// page or none.
        /// </summary>
        public bool GoBack(NavigationArgs args = null)
        {
            if (!ConfirmCanNavigateAway(NavigationDirection.Backward, args))
                return false;

            // The leaving page's configuration handler is detached before the pop;
            // OnCurrentPageChanged then attaches the handler to the page underneath.
            INavigateAware nav = CurrentPage as INavigateAware;
            if(nav != null)
                nav.NavigationConfigurationChanged -= OnActiveConfigurationChanged;

            PageScope oldPage;
            object currentPage;
            lock(m_pageStack)
            {
                if(m_pageStack.Count <= 1)
                    throw new InvalidOperationException("Cannot go back; no previous pages exist.");

                // Disposing the popped PageScope ends the lifetime scope or owned instance that
                // built the page, along with what that scope resolved.
                oldPage = m_pageStack.Pop();
                oldPage.Dispose();
                currentPage = m_pageStack.Peek().Page;
            }
            // Raised after the lock is released, so other threads are not held while handlers run.
            OnCurrentPageChanged(oldPage.Page, currentPage, NavigationDirection.Backward);
            return true;
        }

        /// <summary>
        /// Skips the current page's veto.
        /// </summary>
        public bool ForceBackToRoot()
        {
            return GoBackToRoot(null, true);
        }

        public bool GoBackToRoot(NavigationArgs args = null)
        {
            return GoBackToRoot(args, false);
        }

        public bool GoBackToType(params Type[] types)
        {
            return GoBackToType(null, types);
        }

        /// <summary>
        /// Pops pages until the top one's type is assignable from a listed type, meaning a listed
        /// type equals it or derives from it, and returns true only when such a page is found above
        /// the root. Example: listing DeviceDashboardViewModel with the stack [root,
        /// DeviceDashboardViewModel, A, B] pops B and A and returns true; with no match, every page
        /// but the root is popped and false is returned.
        /// </summary>
        public bool GoBackToType(NavigationArgs args, params Type[] types)
        {
            if (!ConfirmCanNavigateAway(NavigationDirection.Backward, args))
                return false;

            // A null types array is treated as empty, which matches nothing and so pops down to
            // the root.
            List<Type> typeList = (types ?? Enumerable.Empty<Type>()).ToList();

            INavigateAware nav = CurrentPage as INavigateAware;
            if(nav != null)
                nav.NavigationConfigurationChanged -= OnActiveConfigurationChanged;

            bool result = false;
            object currentPage;
            lock(m_pageStack)
            {
                // Only an empty stack throws; a one-page stack skips the loop and returns false
                // even if the root matches.
                if(m_pageStack.Count < 1)
                    throw new InvalidOperationException("Cannot go back; no previous pages exist.");

                currentPage = m_pageStack.Peek().Page;
                while(m_pageStack.Count > 1)
                {
                    // CurrentPage re-reads the top after each pop; a null page is treated as
                    // object, to which every type is assignable, so it stops the loop.
                    Type currentType = CurrentPage?.GetType() ?? typeof(object);
                    if(typeList.Any(x => currentType.IsAssignableFrom(x)))
                    {
                        result = true;
                        break;
                    }
                    m_pageStack.Pop().Dispose();
                }
            }

            // This is a reference comparison, so the page-changed routine runs only when at least
            // one page was popped.
            if(currentPage != CurrentPage)
                OnCurrentPageChanged(currentPage, CurrentPage, NavigationDirection.Backward);

            return result;
        }

        /// <summary>
        /// Returns the dashboard reached, or null when the resulting top page is not a
        /// DashboardViewModel, for example when the current page vetoes or none of the three types
        /// is on the stack.
        /// </summary>
        public DashboardViewModel GoBackToDashboard()
        {
            GoBackToType(typeof(UpdatableSdDashboardViewModel), typeof(DeviceDashboardViewModel), typeof(MarineDashboardViewModel));

            return CurrentPage as DashboardViewModel;
        }

        /// <summary>
        /// The page's lifetime is carried by the Owned wrapper rather than a scope, so its
        /// PageScope has a null Scope and GetCurrentScope skips it when later pages look for a
        /// parent scope.
        /// </summary>
        public bool Navigate<T>(Owned<T> ownedPage, NavigationArgs args = null)
        {
            if(!ConfirmCanNavigateAway(NavigationDirection.Forward, args))
                return false;

            PageScope page = new PageScope(ownedPage.Value, null, ownedPage);
            Navigate(page);

            return true;
        }

        public bool Navigate<T>(NavigationArgs args = null) where T : ViewModelBase
        {
            if (!ConfirmCanNavigateAway(NavigationDirection.Forward, args))
                return false;

            // Values in args take precedence over the active item; the device comes from the
            // active client device when args give none.
            IAccount account = args?.Account ?? m_activeItem.Account;
            IDevice device = args?.Device ?? m_activeItem.Device?.Device;

            ILifetimeScope scope = GetCurrentScope();
            // The first branch that fits wins: a device scope when the nearest scope has no UnitId
            // registration and a device is known, then an account scope when no CustomerGuid is
            // registered and an account is known, otherwise a plain child scope. Example: from a
            // page whose scope already registers UnitId, the device branch is skipped and the
            // account check decides.
            if(!scope.IsRegistered<UnitId>() && device != null)
                scope = scope.BeginDeviceScope(device);
            else if(!scope.IsRegistered<CustomerGuid>() && account != null)
                scope = scope.BeginAccountScope(account);
            else
                scope = scope.BeginLifetimeScope();

            // The page's PageScope owns the new scope, so popping the page disposes it.
            PageScope page = new PageScope(scope.Resolve<T>(), scope);
            Navigate(page);

            return true;
        }

        public async Task<bool> NavigateAsync<T>(NavigationArgs args = null) where T : ViewModelBase
        {
            if (!ConfirmCanNavigateAway(NavigationDirection.Forward, args))
                return false;

            // This applies only to view models implementing IRequiresDeviceConnection. The
            // NotConnected modal appears only when the active device is not communication-ready,
            // and navigation continues only if that modal returns true. The current page has
            // already agreed to leave by this point, even if navigation stops here.
            if (typeof(IRequiresDeviceConnection).IsAssignableFrom(typeof(T)) && !await m_activeItem.Device.IsCommunicationReadyAsync(m_deviceService) && !this.ShowModal<NotConnectedViewModel>())
            {
                return false;
            }

            // The firmware check runs after the connection check, and it blocks navigation unless
            // the DeviceActionRequired modal returns true.
            if (typeof(IRequiresPrimaryFirmwareUpToDate).IsAssignableFrom(typeof(T)) && await m_updateService.HasUnappliedPrimaryFirmwareUpdateAsync(m_activeItem.Device.Device))
            {
                if (!this.ShowModal<DeviceActionRequiredViewModel>())
                {
                    return false;
                }
            }

            // Unlike Navigate<T>, this is always a plain child of the nearest page scope; no
            // device or account scope is begun.
            ILifetimeScope scope = GetCurrentScope().BeginLifetimeScope();

            PageScope page = new PageScope(scope.Resolve<T>(), scope);
            Navigate(page);

            return true;
        }

        /// <summary>
        /// Runs the same consent, connection and firmware checks as NavigateAsync&lt;T&gt;, but the
        /// view model is built by passing a delegate factory resolved from the new scope to
        /// viewModelProvider, so the caller supplies the factory's arguments.
        /// </summary>
        public async Task<bool> NavigateAsync<TFactory, TViewModel>(Func<TFactory, TViewModel> viewModelProvider)
            where TFactory : Delegate
            where TViewModel : ViewModelBase
        {
            if (!ConfirmCanNavigateAway(NavigationDirection.Forward, null))
                return false;

            if (typeof(IRequiresDeviceConnection).IsAssignableFrom(typeof(TViewModel)) && !await m_activeItem.Device.IsCommunicationReadyAsync(m_deviceService) && !this.ShowModal<NotConnectedViewModel>())
            {
                return false;
            }

            if (typeof(IRequiresPrimaryFirmwareUpToDate).IsAssignableFrom(typeof(TViewModel)) && await m_updateService.HasUnappliedPrimaryFirmwareUpdateAsync(m_activeItem.Device.Device))
            {
                if (!this.ShowModal<DeviceActionRequiredViewModel>())
                {
                    return false;
                }
            }

            ILifetimeScope scope = GetCurrentScope().BeginLifetimeScope();
            TFactory factory = scope.Resolve<TFactory>();
            PageScope page = new PageScope(viewModelProvider(factory), scope);
            Navigate(page);

            return true;
        }

        /// <summary>
        /// Unwinds to the root, asks the root page for consent, then makes the device active and
        /// pushes its dashboard in a device scope. Returns null if either step is refused, and the
        /// active device is changed only after both pass.
        /// </summary>
        public DeviceDashboardViewModel NavigateToDashboard(IClientDevice device, NavigationArgs args = null)
        {
            if (!GoBackToRoot(args))
                return null;

            if (!ConfirmCanNavigateAway(NavigationDirection.Forward, args))
                return null;

            m_activeItem.Device = device;
            Logger.Info($"Navigating to dashboard for device {device.UnitId}");

            // After GoBackToRoot this is the root page's scope, or the constructor's scope when
            // the root page has none.
            ILifetimeScope scope = GetCurrentScope()
                .BeginDeviceScope(device.Device);

            DeviceDashboardViewModel vm = scope.Resolve<DeviceDashboardViewModel>();
            PageScope page = new PageScope(vm, scope);
            Navigate(page);

            return vm;
        }

        /// <summary>
        /// Account counterpart of the device overload, with the same order of unwinding, consent
        /// and active-item update, using an account scope.
        /// </summary>
        public MarineDashboardViewModel NavigateToDashboard(IAccount account, NavigationArgs args = null)
        {
            if(!GoBackToRoot(args))
                return null;

            if(!ConfirmCanNavigateAway(NavigationDirection.Forward, args))
                return null;

            m_activeItem.Account = account;
            Logger.Info("Navigating to dashboard for account " + account.CustomerGuid);

            ILifetimeScope scope = GetCurrentScope()
                .BeginAccountScope(account);

            MarineDashboardViewModel vm = scope.Resolve<MarineDashboardViewModel>();
            PageScope page = new PageScope(vm, scope);
            Navigate(page);

            return vm;
        }

        /// <summary>
        /// The new scope registers the card instance and, when auth is given, the auth as ITAuth
        /// plus a CustomerGuid built from its customer id. With that CustomerGuid registered, later
        /// Navigate&lt;T&gt; calls from this page begin no account scope. With null auth only the
        /// card is registered.
        /// </summary>
        public UpdatableSdDashboardViewModel NavigateToDashboard(UpdatableSdCard updatableSdCard, Networking.Auth.ITAuth auth)
        {
            if(!GoBackToRoot())
                return null;

            if(!ConfirmCanNavigateAway(NavigationDirection.Forward))
                return null;

            ILifetimeScope oldScope = GetCurrentScope();
            ILifetimeScope scope = oldScope.BeginLifetimeScope(i =>
            {
                i.RegisterInstance(updatableSdCard);
                if (auth != null)
                {
                    i.RegisterInstance(auth).As<Networking.Auth.ITAuth>();
                    i.RegisterInstance(new Networking.CustomerGuid(auth.CustomerId));
                }
            });

            UpdatableSdDashboardViewModel vm = scope.Resolve<UpdatableSdDashboardViewModel>();
            Navigate(new PageScope(vm, scope));

            // Set after the page is pushed, while the other dashboard overloads set the active
            // item before resolving.
            m_activeItem.UpdatableSdCard = updatableSdCard;

            return vm;
        }

        /// <summary>
        /// Dispatcher.Invoke runs the body on the UI thread, so a caller on another thread blocks
        /// until the dialog closes; a null ShowDialog result is read as false.
        /// </summary>
        public bool ShowModal(object viewModel, bool canClose = true, ModalType modalType = ModalType.Generic)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                m_telemetry.TrackPageView(viewModel.GetType().Name);

                Logger.Info($"Showing modal: {viewModel}");
                // The type is removed by value after the dialog closes. List.Remove takes the
                // first match, which is this dialog's entry because any nested modal has already
                // removed its own. Example: a Generic dialog is open and a WLC dialog opens,
                // giving [WLC, Generic]; closing WLC leaves [Generic].
                CurrentModalTypes.Insert(0, modalType);

                Window window;

                switch(modalType)
                {
                    case ModalType.Resizable:
                        // Resizable modals are tracked in m_openWindows and cleared by
                        // OnWindowClose, but no scope is stored for them in m_openScopes.
                        window = CreateResizableWindow(viewModel);
                        break;
                    case ModalType.None:
                    case ModalType.Generic:
                    case ModalType.WLC:
                    case ModalType.HelpWindowDialog:
                        window = CreateWindow(viewModel, canClose, modalType);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(modalType), modalType, null);
                }
                bool result = window.ShowDialog() ?? false;
                CurrentModalTypes.Remove(modalType);

                return result;
            });
        }

        /// <summary>
        /// Returns whatever the view model's Result holds once the dialog closes; the dialog's own
        /// return value is ignored.
        /// </summary>
        public T ShowModal<T>(IResult<T> viewModel, bool canClose = true, ModalType modalType = ModalType.Generic)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                m_telemetry.TrackPageView(viewModel.GetType().Name);

                Logger.Info($"Showing modal: {viewModel}");
                CurrentModalTypes.Insert(0, modalType);

                CreateWindow(viewModel, canClose, modalType).ShowDialog();
                CurrentModalTypes.Remove(modalType);

                return viewModel.Result;
            });
        }

        /// <summary>
        /// The scope stays alive for the whole dialog, because ShowModal blocks until the dialog
        /// closes, and it is disposed right after.
        /// </summary>
        public bool ShowModal<T>(bool canClose = true, ModalType modalType = ModalType.Generic)
        {
            bool result;

            using(ILifetimeScope scope = GetCurrentScope().BeginLifetimeScope())
            {
                result = ShowModal(scope.Resolve<T>(), canClose, modalType);
            }

            return result;
        }

        /// <summary>
        /// Uses the same scope handling as the overload above, but returns the view model's Result
        /// instead of the dialog flag.
        /// </summary>
        public TResult ShowModal<T, TResult>(bool canClose = true, ModalType modalType = ModalType.Generic) where T : IResult<TResult>
        {
            TResult result;
            using(ILifetimeScope scope = GetCurrentScope().BeginLifetimeScope())
            {
                result = ShowModal<TResult>(scope.Resolve<T>(), canClose, modalType);
            }

            return result;
        }

        /// <summary>
        /// Shows at most one window per type. An open window of type T is restored and activated,
        /// and its existing view model is returned; otherwise a new scope and window are created,
        /// and the scope is kept in m_openScopes until the window closes.
        /// </summary>
        public T ShowWindow<T>() where T : ResizableWindowViewModelBase
        {
            if(m_openWindows.TryGetValue(typeof(T), out Window result))
            {
                Logger.Info($"Window of type {typeof(T).Name} is already open");
                Application.Current.Dispatcher.Invoke(() =>
                {
                    result.WindowState = WindowState.Normal;
                    result.Activate();
                });
                return result.DataContext as T;
            }

            ILifetimeScope scope = GetCurrentScope().BeginLifetimeScope();
            T viewModel = scope.Resolve<T>();
            m_openScopes.Add(typeof(T), scope);

            Logger.Info($"Showing window: {typeof(T).Name}");
            result = CreateResizableWindow(viewModel);
            m_telemetry.TrackPageView(typeof(T).Name);
            // Show returns immediately, unlike the ShowDialog used for modals.
            result.Show();

            return viewModel;
        }

        /// <summary>
        /// Only a page implementing INavigateAware can refuse; any other page, or an empty stack,
        /// lets navigation proceed.
        /// </summary>
        private bool ConfirmCanNavigateAway(NavigationDirection direction, NavigationArgs args = null)
        {
            INavigateAware nav = CurrentPage as INavigateAware;
            if(nav != null)
            {
                if (args is null)
                {
                    // A null args is replaced, so OnNavigateAway never receives null.
                    args = new NavigationArgs(true);
                }
                if(!nav.OnNavigateAway(direction, args))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Detaching the old top page's handler before the push means only the visible page drives
        /// CanGoBack and CanGoBackToRoot.
        /// </summary>
        private void Navigate(PageScope page)
        {
            INavigateAware nav = CurrentPage as INavigateAware;
            if(nav != null)
                nav.NavigationConfigurationChanged -= OnActiveConfigurationChanged;

            object currentPage = null;
            lock(m_pageStack)
            {
                // On the first push there is no previous page, so OnCurrentPageChanged receives a
                // null old page.
                if(m_pageStack.Count > 0)
                    currentPage = m_pageStack.Peek().Page;

                m_pageStack.Push(page);
            }

            OnCurrentPageChanged(currentPage, page.Page, NavigationDirection.Forward);
        }

        /// <summary>
        /// Pops every page above the root, detaching each page's configuration handler and
        /// disposing its scope. A one-page stack returns true without raising a page change, and a
        /// root page must exist because Peek throws on an empty stack.
        /// </summary>
        private bool GoBackToRoot(NavigationArgs args, bool force)
        {
            // force skips the veto, which is how ForceBackToRoot gets past a page that would
            // refuse.
            if(!force && !ConfirmCanNavigateAway(NavigationDirection.Backward, args))
                return false;

            object oldPage;
            object currentPage;
            lock(m_pageStack)
            {
                if(m_pageStack.Count == 1)
                    return true;

                oldPage = m_pageStack.Peek().Page;
                while(m_pageStack.Count > 1)
                {
                    PageScope scope = m_pageStack.Pop();
                    INavigateAware nav = scope.Page as INavigateAware;
                    if(nav != null)
                        nav.NavigationConfigurationChanged -= OnActiveConfigurationChanged;

                    scope.Dispose();
                }

                currentPage = m_pageStack.Peek().Page;
            }

            OnCurrentPageChanged(oldPage, currentPage, NavigationDirection.Backward);
            return true;
        }

        private Window CreateWindow(object viewModel, bool canClose, ModalType modalType)
        {
            Window window;
            if(!canClose)
                window = new UnclosableWindow(modalType);
            else
                window = new DialogWindow(modalType);

            window.DataContext = viewModel;

            // A help dialog is owned by the open MainHelpViewModel window when one exists; every
            // other dialog is owned by the main window.
            if(modalType == ModalType.HelpWindowDialog && m_openWindows.TryGetValue(typeof(MainHelpViewModel), out Window parent))
            {
                window.Owner = parent;
            }
            else if(Application.Current.MainWindow != window)
            {
                // The inequality check guards against making the window its own owner.
                window.Owner = Application.Current.MainWindow;
            }

            return window;
        }

        private Window CreateResizableWindow(object viewModel)
        {
            Window window = new ResizableWindow();
            window.DataContext = viewModel;
            window.Closed += OnWindowClose;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Dictionary.Add throws if a window for the same view-model type is already tracked,
            // so each type can have only one resizable window at a time.
            m_openWindows.Add(viewModel.GetType(), window);
            return window;
        }

        /// <summary>
        /// This routine runs after every push and pop. It needs a non-null currentPage, because
        /// that page's type is read for telemetry before any null check.
        /// </summary>
        private void OnCurrentPageChanged(object oldPage, object currentPage, NavigationDirection direction)
        {
            m_telemetry.TrackPageView(currentPage.GetType().Name, 
                properties: new Dictionary<string, string>()
                {
                    { "PreviousPage", oldPage?.GetType().Name ?? string.Empty }
                });

            INavigateAware nav = currentPage as INavigateAware;
            if(nav != null)
                nav.NavigationConfigurationChanged += OnActiveConfigurationChanged;

            // A page that is not INavigateAware gets CanGoBack false and CanGoBackToRoot true.
            CanGoBack = nav?.CanGoBack ?? false;
            CanGoBackToRoot = nav?.CanGoBackToRoot ?? true;

            // The types are compared exactly, so leaving one of these four pages clears global
            // notifications while leaving a subclass of them does not.
            if(oldPage?.GetType() == typeof(DeviceHubViewModel)
                || oldPage?.GetType() == typeof(DeviceDashboardViewModel)
                || oldPage?.GetType() == typeof(MarineDashboardViewModel)
                || oldPage?.GetType() == typeof(ManageDeviceViewModel))
            {
                m_notifManager.ClearGlobalNotifications();
            }

            CurrentPageChanged?.Invoke(this, currentPage);
            Logger.Debug("Page changed to " + currentPage?.GetType().Name);

            // Associate the now visible page's view model with the notification area
            m_notifManager.CurrentConsumer = currentPage as INotificationConsumer;

            // OnNavigatedToAsync runs on the thread pool and is not awaited, so navigation returns
            // before the page finishes reacting.
            INavigationListener listener = currentPage as INavigationListener;
            if(listener != null)
                Task.Run(() => listener.OnNavigatedToAsync(direction));
        }

        /// <summary>
        /// Lets the visible page change the back flags while it stays on top; each setter raises
        /// NavigationConfigurationChanged only when its own flag changes.
        /// </summary>
        private void OnActiveConfigurationChanged(object sender, NavigationConfigurationEventArgs e)
        {
            CanGoBack = e.CanGoBack;
            CanGoBackToRoot = e.CanGoBackToRoot;
        }

        /// <summary>
        /// Windows are looked up by their DataContext type, the same key used when they were added.
        /// Disposing the stored scope ends a ShowWindow view model's lifetime, and removing the
        /// entry lets that type be opened again.
        /// </summary>
        private void OnWindowClose(object sender, EventArgs e)
        {
            Type windowType = ((Window) sender).DataContext.GetType();
            if(m_openWindows.ContainsKey(windowType))
            {
                if(m_openScopes.ContainsKey(windowType))
                {
                    m_openScopes[windowType].Dispose();
                    m_openScopes.Remove(windowType);
                }
                m_openWindows[windowType].Closed -= OnWindowClose;
                m_openWindows.Remove(windowType);
            }
        }

        private async Task OnDeviceChangedMessageAsync(Service.Subscription.DeviceChangedMessage message)
        {
            // The active device counts as removed when any removed entry's UnitID equals its
            // UnitId, and the rest runs only if some page on the stack requires a device
            // connection.
            bool currentDeviceRemoved = message.Removed.FirstOrDefault(x => x.UnitID == m_activeItem.Device?.UnitId) != null;
            if (currentDeviceRemoved && this.m_pageStack.Any(x => x.Page is IRequiresDeviceConnection))
            {
                // The dialog is offered only when the device is no longer communication-ready; if
                // it returns true, the stack is left as it is.
                if (!await m_activeItem.Device.IsCommunicationReadyAsync(m_deviceService) && !this.ShowModal<NotConnectedViewModel>())
                {
                    // If the user dismisses the not-connected dialog, pages are popped until none
                    // needing a device remain, only the root is left, or a page vetoes leaving.
                    while (this.m_pageStack.Count > 1 && this.m_pageStack.Any(x => x.Page is IRequiresDeviceConnection))
                    {
                        // The Count check keeps GoBack from reaching its one-page throw.
                        if (!this.GoBack())
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Stack&lt;T&gt; enumerates from top to bottom, so this returns the scope of the nearest
        /// page that has one. Pages built from Owned instances are skipped, and the constructor's
        /// scope is used when no page has a scope.
        /// </summary>
        private ILifetimeScope GetCurrentScope()
        {
            lock(m_pageStack)
            {
                return m_pageStack.FirstOrDefault(i => i.Scope != null)?.Scope ?? m_scope;
            }
        }

        /// <summary>
        /// Pairs a page with what must be disposed when it leaves the stack: a lifetime scope for
        /// resolved pages, or an Owned wrapper for pages passed in.
        /// </summary>
        private class PageScope : IDisposable
        {
            public object Page { get; }
            public ILifetimeScope Scope { get; }
            public IDisposable Owned { get; }

            public PageScope(object page, ILifetimeScope scope, IDisposable owned = null)
            {
                Page = page;
                Scope = scope;
                Owned = owned;
            }

            public void Dispose()
            {
                // Either may be set; each one present is disposed, the scope first.
                Scope?.Dispose();
                Owned?.Dispose();
            }
        }
    }
}
