/*
 * Abstract base for dashboard view models that keep two bindable lists of pods, a primary and a
 * secondary one. Subclasses call AddPod with a type. The type is looked up first among the primary
 * pods and then among the secondary pods, and a type found in neither is silently ignored. Each
 * list is registered for cross-thread binding synchronization under its own lock, so it can be
 * filled from background threads. When navigation reports this instance as the new page, every
 * primary pod gets OnAppear. Dispose undoes the synchronization and the navigation subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Autofac.Features.Indexed;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

public abstract class DashboardViewModel : ViewModelBase, Notification.INotificationConsumer, IDisposable
{
  public const string DashboardNotifications = "Dorleren.Omt.Express.UI.DeviceDashboard.DashboardNotifications";
  private readonly INavigationService _navigationService;
  private readonly IIndex<Type, ISecondaryPod> _secondaryPodIndex;
  private readonly IIndex<Type, IPrimaryPod>               _primaryPodIndex;
  protected readonly object _primaryPodsLock = new object();
  protected readonly object _secondaryPodsLock = new object();

  public ObservableCollection<IPrimaryPod>         PrimaryPods   { get; } = new ObservableCollection<IPrimaryPod>();
  public ObservableCollection<ISecondaryPod> SecondaryPods { get; } = new ObservableCollection<ISecondaryPod>();
  public abstract IEnumerable<Notification.NotificationFilter>          NotificationFilters { get; }
  public abstract TaskAdapter                             LoadingTask         { get; }

  public DashboardViewModel(INavigationService navigationService, IIndex<Type, IPrimaryPod> primaryPodIndex, IIndex<Type, ISecondaryPod> secondaryPodIndex)
  {
    _navigationService = navigationService;
    _primaryPodIndex = primaryPodIndex;
    _secondaryPodIndex = secondaryPodIndex;

    // WPF then marshals change notifications safely only if every writer takes the same lock
    // object, which is why AddPod locks around each Add.
    BindingOperations.EnableCollectionSynchronization(PrimaryPods,   _primaryPodsLock);
    BindingOperations.EnableCollectionSynchronization(SecondaryPods, _secondaryPodsLock);

    // The service's event holds a reference to this instance until Dispose removes the handler.
    _navigationService.CurrentPageChanged += OnNavigationServicePageChanged;
  }

  public virtual void Dispose()
  {
    BindingOperations.DisableCollectionSynchronization(PrimaryPods);
    BindingOperations.DisableCollectionSynchronization(SecondaryPods);

    _navigationService.CurrentPageChanged -= OnNavigationServicePageChanged;
  }

  protected void AddPod(Type type)
  {
    // If both lookups know the type, only the primary pod is added.
    if (_primaryPodIndex.TryGetValue(type, out var primaryPod))
    {
      lock (_primaryPodsLock)
      {
        PrimaryPods.Add(primaryPod);
      }
    }
    else if (_secondaryPodIndex.TryGetValue(type, out var secondaryPod))
    {
      lock (_secondaryPodsLock)
      {
        SecondaryPods.Add(secondaryPod);
      }
    }
  }

  private void OnNavigationServicePageChanged(object? sender, object? e)
  {
    // Reacts only when the page navigated to is this very instance, not some other page.
    if (ReferenceEquals(e, this))
    {
      foreach (var primaryPod in PrimaryPods)
      {
        primaryPod.OnAppear();
      }
    }
  }
}
