/*
 * Navigation between view model pages, modal dialogs and resizable windows. It exposes the current
 * page, the back-navigation flags and the open modal types, and raises events when the page or the
 * navigation configuration changes. Pages are reached by type, through an Owned instance, or
 * through a factory delegate. Back navigation can go to the previous page, the root, given types
 * or the dashboard. Most calls return a bool outcome, and ShowModal can instead return the value
 * of an IResult view model.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Express.Models;
using Networking.Auth;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public interface INavigationService
    {
        event EventHandler<object> CurrentPageChanged;
        event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        object CurrentPage { get; }
        bool CanGoBack { get; }
        bool CanGoBackToRoot { get; }
        IList<ModalType> CurrentModalTypes { get; }
        
        bool GoBack(NavigationArgs args = null);
        bool ForceBackToRoot();
        bool GoBackToRoot(NavigationArgs args = null);
        bool GoBackToType(params Type[] types);
        DashboardViewModel GoBackToDashboard();
        bool GoBackToType(NavigationArgs args, params Type[] types);

        bool Navigate<T>(Owned<T> ownedPage, NavigationArgs args = null);
        bool Navigate<T>(NavigationArgs args = null) where T: ViewModelBase;
        Task<bool> NavigateAsync<T>(NavigationArgs args = null) where T : ViewModelBase;
        /// <summary>
        /// viewModelProvider receives a TFactory delegate and returns the view model to navigate
        /// to.
        /// </summary>
        Task<bool> NavigateAsync<TFactory, TViewModel>(Func<TFactory, TViewModel> viewModelProvider)
            where TFactory : Delegate
            where TViewModel : ViewModelBase;

        /// <summary>
        /// Overloads choose the dashboard kind from the argument: a client device, an account, or
        /// an updatable SD card.
        /// </summary>
        DeviceDashboardViewModel NavigateToDashboard(IClientDevice device, NavigationArgs args = null);
        MarineDashboardViewModel NavigateToDashboard(IAccount account, NavigationArgs args = null);
        UpdatableSdDashboardViewModel NavigateToDashboard(UpdatableSdCard updatableSdCard, ITAuth auth = null);

        bool ShowModal<T>(bool canClose = true, ModalType modalType = ModalType.Generic);
        /// <summary>
        /// T must implement IResult&lt;TResult&gt;; its Result is the value returned.
        /// </summary>
        TResult ShowModal<T, TResult>(bool canClose = true, ModalType modalType = ModalType.Generic) where T : IResult<TResult>;
        bool ShowModal(object viewModel, bool canClose = true, ModalType modalType = ModalType.Generic);
        T ShowModal<T>(IResult<T> viewModel, bool canClose = true, ModalType modalType = ModalType.Generic);

        T ShowWindow<T>() where T : ResizableWindowViewModelBase;
    }

    public enum ModalType
    {
        None,
        Generic,
        WLC,
        Resizable,
        HelpWindowDialog

    }
}
