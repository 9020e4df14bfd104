/*
 * Lets the user reorder a device's installed Connect IQ apps, activities or widgets, and for app
 * and activity lists move them between a favorites list and an other-installed list, then saves
 * the order to the device. The constructor validates the input bundle and fills the bound lists.
 * Drag-and-drop handlers reorder those lists by delegating to the GongSolutions default handlers
 * and then raising change notifications. SaveListAsync merges the user's order back into the
 * device's full item order and sends it through the operation service. A device-changed
 * subscription cancels the dialog if the device is removed, and Dispose removes that subscription.
 */
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.ConnnectIq;
using Dorleren.Omt.Service.Subscription;
using GongSolutions.Wpf.DragDrop;
using Networking.ITServices.Dto.ConnectIq;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Models = Dorleren.Omt.Express.Models;
using AppType = Networking.ITServices.Dto.ConnectIq.AppType;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    /// <summary>
    /// The dialog result pairs the installed items in their saved order with the complete ordered
    /// list of app ids sent to the device.
    /// </summary>
    public class RearrangeItemsViewModel : DialogViewModelBase<(IEnumerable<ConnectIqItemViewModel> ItemsArranged, List<Guid> OrderedApps)>, IDragSource, IDropTarget, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly Models.IClientDevice m_device;
        private readonly IOperationService m_operationService;
        private readonly INotificationManager m_notificationManager;
        private readonly IAsyncCommand m_saveCommand;
        private readonly DefaultDragHandler m_baseDragHandler;
        private readonly DefaultDropHandler m_baseDropHandler;
        private readonly ISubService m_subService;
        private readonly RearrangeItemsCollection m_itemsCollection;

        private ObservableCollection<ConnectIqItemViewModel> m_items;
        /// <summary>
        /// Drop replaces this field and m_otherInstalledApps with new collections, so the view only
        /// picks up the change through the property-changed notifications raised afterwards.
        /// </summary>
        private ObservableCollection<ConnectIqItemViewModel> m_favoriteApps;
        private ObservableCollection<ConnectIqItemViewModel> m_otherInstalledApps;

        public string HeaderText
        {
            get
            {
                // A device that supports glances shows the glances text whatever the item type;
                // otherwise the text follows Type, and any type other than WatchApp or Activity
                // gets the widgets text.
                if (m_device.SupportsCiqGlances)
                {
                    return Properties.Resources.RearrangeGlancesBody;
                }
                switch (m_itemsCollection.Type)
                {
                    case AppType.WatchApp:
                        return Properties.Resources.RearrangeAppsBody;
                    case AppType.Activity:
                        return Properties.Resources.RearrangeActivitiesBody;
                    default:
                        return Properties.Resources.RearrangeWidgetsBody;
                }
            }
        }

        public ObservableCollection<ConnectIqItemViewModel> Items
        {
            get { return m_items; }
            set { Set(() => Items, ref m_items, value); }
        }

        public ObservableCollection<ConnectIqItemViewModel> FavoriteApps
        {
            get { return m_favoriteApps; }
        }

        public ObservableCollection<ConnectIqItemViewModel> OtherInstalledApps
        {
            get { return m_otherInstalledApps; }
        }

        public IAsyncCommand SaveCommand
        {
            get { return m_saveCommand; }
        }

        // Only apps need to have favorites and therefore needs to be reordered into different lists
        public bool SupportsFavorites
        {
            // Activity lists can also be split into favorites when the collection's flag is set;
            // only Widget lists are excluded, even if the flag is true.
            get { return m_itemsCollection.SupportsFavorites && m_itemsCollection.Type != AppType.Widget; }
        }

        /// <summary>
        /// Rearrange items view model constructor.
        /// </summary>
        /// <param name="device">The device running the store.</param>
        /// <param name="opService">The operation service to use to save the list.</param>
        /// <param name="noteManager">The notification manager to use to display errors.</param>
        /// <param name="subService">The subscription service.</param>
        /// <param name="itemsCollection">Collection for the device and the IQ items.</param>
        public RearrangeItemsViewModel(Models.IClientDevice device, IOperationService opService, INotificationManager noteManager, ISubService subService, RearrangeItemsCollection itemsCollection)
        {
            m_device = device ?? throw new ArgumentNullException("device");
            m_operationService = opService ?? throw new ArgumentNullException("opService");
            m_notificationManager = noteManager ?? throw new ArgumentNullException("noteManager");
            m_subService = subService ?? throw new ArgumentNullException("subService");

            if(itemsCollection == null)
            {
                throw new ArgumentNullException("itemsCollection");
            }

            // WatchApp and Activity lists need at least one item of that same type in
            // ArrangedAppItems. Widget lists only need ArrangedWidgetItems to be non-empty. Any
            // other type passes unchecked.
            if (itemsCollection.Type == AppType.WatchApp)
            {
                if (itemsCollection.ArrangedAppItems == null || !itemsCollection.ArrangedAppItems.Any(x => x.IqItem.Type == AppType.WatchApp))
                {
                    throw new ArgumentException("Applications collection cannot be null or have an empty list");
                }
            }

            if (itemsCollection.Type == AppType.Activity)
            {
                if (itemsCollection.ArrangedAppItems == null || !itemsCollection.ArrangedAppItems.Any(x => x.IqItem.Type == AppType.Activity))
                {
                    throw new ArgumentException("Applications collection cannot be null or have an empty list");
                }
            }

            if (itemsCollection.Type == AppType.Widget)
            {
                if (itemsCollection.ArrangedWidgetItems == null || !itemsCollection.ArrangedWidgetItems.Any())
                {
                    throw new ArgumentException("Widgets collection cannot be null or have an empty list");
                }
            }

            // Starting with empty collections means FavoriteApps and OtherInstalledApps return
            // empty lists rather than null when favorites are not supported.
            m_items = new ObservableCollection<ConnectIqItemViewModel>();
            m_favoriteApps = new ObservableCollection<ConnectIqItemViewModel>();
            m_otherInstalledApps = new ObservableCollection<ConnectIqItemViewModel>();

            m_itemsCollection = itemsCollection;

            var sourceItems = m_itemsCollection.Type == AppType.WatchApp || m_itemsCollection.Type == AppType.Activity ? m_itemsCollection.ArrangedAppItems : m_itemsCollection.ArrangedWidgetItems;
            // Only installed items of the dialog's own type are shown. Uninstalled items stay out
            // of every bound list and are handled again in SaveListAsync.
            Items = new ObservableCollection<ConnectIqItemViewModel>(sourceItems.Where(x => x.IsInstalled && x.IqItem.Type == itemsCollection.Type));

            if(this.SupportsFavorites)
            {
                // The two lists split the shown items by their current favorite flag and keep the
                // source order inside each list.
                m_favoriteApps = new ObservableCollection<ConnectIqItemViewModel>(sourceItems.Where(x => x.IsFavorite && x.IsInstalled && x.IqItem.Type == itemsCollection.Type));
                m_otherInstalledApps = new ObservableCollection<ConnectIqItemViewModel>(sourceItems.Where(x => x.IsFavorite == false && x.IsInstalled && x.IqItem.Type == itemsCollection.Type));
            }
            
            // The same token passed to SaveListAsync also cancels the minimum-display delay.
            m_saveCommand = new AsyncCommand(SaveListAsync);
            m_baseDragHandler = new DefaultDragHandler();
            m_baseDropHandler = new DefaultDropHandler();

            // Handle case where user removes connected device
            m_subService.Subscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Removes the handler registered in the constructor. Without this call,
            // OnDeviceChangedMessage would keep running on later device changes after the dialog
            // is gone.
            m_subService.Unsubscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        /// <summary>
        /// Saves the list of items to the device
        /// </summary>
        /// <param name="arg">The cancellation token to use.</param>
        private async Task SaveListAsync(CancellationToken arg)
        {
            // Don't want user to see dialog vanish instantly
            var artificalDelay = Task.Delay(UiConstants.MiniumExecutionTimeLong, arg);

            // The full device order across all types is the starting point. The loop below only
            // moves this dialog's installed ids and leaves other types where they are.
            var orderedApps = m_itemsCollection.ConnectIqItems.Select(x => x.IqItem.AppId).ToList();

            var widgetsMoved = new Dictionary<int, Guid>();
            // Records the position of the first item of each type. Later inserts start at this
            // block for the dialog's type.
            var firstTimeShowStartingIndex = new Dictionary<AppType, int>();

            var index = 0;
            foreach (var item in m_itemsCollection.ConnectIqItems)
            {
                if (!firstTimeShowStartingIndex.ContainsKey(item.IqItem.Type))
                {
                    firstTimeShowStartingIndex.Add(item.IqItem.Type, index);
                }

                // An uninstalled item of this type is recorded under its position in the full
                // list, so it can be re-placed while the installed ones are rewritten.
                if (!item.IsInstalled && item.IqItem.Type == m_itemsCollection.Type)
                {
                    widgetsMoved.Add(index, item.IqItem.AppId);
                }

                index++;
            }

            List<ConnectIqItemViewModel> allInstalledApps = new List<ConnectIqItemViewModel>();
            // Favorite flags are written back from list membership first, so items moved between
            // the lists by drag-and-drop are saved with their new flag. Favorites then come before
            // the others in the saved order.
            if (SupportsFavorites)
            {
                foreach (var fav in m_favoriteApps)
                {
                    fav.SetIsFavorite(true);
                }

                foreach (var inst in m_otherInstalledApps)
                {
                    inst.SetIsFavorite(false);
                }

                allInstalledApps = m_favoriteApps.Concat(m_otherInstalledApps).ToList();
            }
            else
            {
                allInstalledApps = m_items.ToList();
            }

            index = 0;
            // TryGetValue sets index to 0 when the type never occurs in ConnectIqItems.
            firstTimeShowStartingIndex.TryGetValue(m_itemsCollection.Type, out index);

            // Each installed item is removed and reinserted at the next slot from the type's
            // start. Example: full order [W1, A, B, C] with widget W1 and apps A, C installed and
            // B not installed, so the start index is 1. The user order [C, A] gives [W1, C, A, B]:
            // C goes to slot 1, then A to slot 2. The keys of widgetsMoved are checked against i,
            // the position in the installed list, and a match puts the uninstalled id in that slot
            // just before the installed one.
            for (var i = 0; i < allInstalledApps.Count; i++)
            {
                var appModel = allInstalledApps[i];
                orderedApps.Remove(appModel.IqItem.AppId);
                if (widgetsMoved.ContainsKey(i))
                {
                    orderedApps.Remove(widgetsMoved[i]);
                    orderedApps.Insert(index++, widgetsMoved[i]);
                }

                orderedApps.Insert(index++, appModel.IqItem.AppId);
            }

            // This is a deferred query. Each item's position is looked up in orderedApps only when
            // the caller enumerates the result.
            var items = allInstalledApps.OrderBy(x => orderedApps.IndexOf(x.IqItem.AppId));

            // Preloaded apps are sent whether or not they are installed, but store apps only when
            // installed. The ordered ids cover every item in ConnectIqItems.
            var request = new UpdateInstalledIqItemsRequest
            {
                Device = m_device.Device,
                PreloadedApps = m_itemsCollection.ConnectIqItems.Where(x => x.IqItem.IsPreLoaded).Select(x => (IqPreloadedApp)x.IqItem.IqApp).ToList(),
                StoreApps = m_itemsCollection.ConnectIqItems.Where(x =>  !x.IqItem.IsPreLoaded && x.IsInstalled).Select(x => (IqStoreApp)x.IqItem.IqApp).ToList(),
                OrderedAppIds = orderedApps
            };

            // The operation starts before the delay is awaited, so the minimum display time
            // overlaps the device update instead of adding to it.
            var opToken = m_operationService.StartUpdateInstalledIqItems(request).Token;

            await artificalDelay;

            try
            {
                // Any exception from the operation is logged, shown as an error banner on this
                // device, and cancels the dialog instead of closing it with a result.
                await m_operationService.WhenCompleteAsync(new OperationsRequest(opToken));
                // ToList gives the result its own copy of the id list.
                Result = (items, orderedApps.ToList());
                CloseDialog();
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to update installed iq items.");
                var noti = NotificationBanner.CreateDeviceNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Properties.Resources.ErrorSavingChanges, m_device.UnitId);
                m_notificationManager.AddNotification(noti);
                CancelDialog();
            }
        }

        /// <summary>
        /// Reacts to device changed messages
        /// </summary>
        /// <param name="message">Device changed message</param>
        private void OnDeviceChangedMessage(DeviceChangedMessage message)
        {
            // Only a removal of this dialog's device counts; other devices being added or removed
            // are ignored.
            if (message.Removed.Any(x => x.UnitID == m_device.UnitId))
            {
                // Device being rearranged was removed from system, bail
                CancelDialog();
            }
        }

        /// <summary>
        /// Checks if the drag operation can start or not.
        /// </summary>
        /// <param name="dragInfo">IDragInfo representing information about the drag operation.</param>
        /// <returns> Returns a value indicating whether the drag operation can start based on the result from base drag operation.</returns>
        public bool CanStartDrag(IDragInfo dragInfo)
        {
            return m_baseDragHandler.CanStartDrag(dragInfo);
        }

        /// <summary>
        /// Called when a drag operation is cancelled.
        /// </summary>
        public void DragCancelled()
        {
            m_baseDragHandler.DragCancelled();
        }

        /// <summary>
        /// Called when a drop operation is completed, and sets the Items collection to the DragInfo target data supplied.
        /// </summary>
        /// <param name="dropInfo">Drop info for which the operation was completed.</param>
        public void Dropped(IDropInfo dropInfo)
        {
            // For favorites, the default handler has already changed the bound lists in place, so
            // only notifications are raised. Without favorites, Items is rebuilt from the drop
            // target so it holds the new order.
            m_baseDragHandler.Dropped(dropInfo);

            if(this.SupportsFavorites)
            {
                this.RaisePropertyChanged("OtherInstalledApps");
                this.RaisePropertyChanged("FavoriteApps");
            }
            else
            {
                Items = new ObservableCollection<ConnectIqItemViewModel>((IEnumerable<ConnectIqItemViewModel>)dropInfo.TargetCollection);
}
        }

        /// <summary>
        /// Called when a drag operation is about to start.
        /// </summary>
        /// <param name="dragInfo">IDragInfo that has information about the drag operation.</param>
        public void StartDrag(IDragInfo dragInfo)
        {
            m_baseDragHandler.StartDrag(dragInfo);
        }

        /// <summary>
        /// Called when an element is dragged over a drop target.
        /// </summary>
        /// <param name="dropInfo">The IDropInfo object that contains information about the drag-and-drop operation, including the current drop position and any additional data transferred during the operation.</param>
        public void DragOver(IDropInfo dropInfo)
        {
            m_baseDropHandler.DragOver(dropInfo);
            // Every drag over a target is shown as a move, whatever effect the default handler
            // chose.
            dropInfo.Effects = System.Windows.DragDropEffects.Move;
        }

        /// <summary>
        /// Handles the Drop event for a control that accepts data.
        /// </summary>
        /// <remarks>
        /// Performs the default drop operation.
        /// </remarks>
        /// <param name="dropInfo">Describes the drag-and-drop operation and the data that is transferred.</param>
        public void Drop(IDropInfo dropInfo)
        {
            // Prevents you from dragging outside and then back in causing a Super Nova, under favorites/installed apps scheme
            if (dropInfo.VisualTarget == dropInfo.DragInfo.VisualSource)
            {
                m_baseDropHandler.Drop(dropInfo);
                return;
            }

            var sourceItem = new List<ConnectIqItemViewModel>();
            // A multi-item drag supplies a collection, and a single-item drag supplies the item
            // itself. Both are flattened into one list.
            if (dropInfo.Data is IEnumerable<ConnectIqItemViewModel>)
            {
                sourceItem.AddRange((IEnumerable<ConnectIqItemViewModel>)dropInfo.Data);
            }
            else
            {
                sourceItem.Add((ConnectIqItemViewModel)dropInfo.Data);
            }
                
            // Dropping onto an empty list cannot use the default insert position. The items are
            // appended to the end of the opposite list, and the list holding the first dragged
            // item decides the direction.
            if(dropInfo.TargetCollection == null || !dropInfo.TargetCollection.Cast<object>().Any())
            {
                if(m_favoriteApps.Contains(sourceItem.First()))
                {
                    foreach (var favItem in sourceItem)
                    {
                        m_favoriteApps.Remove(favItem);
                        m_otherInstalledApps.Add(favItem);
                    }
                }
                else if (m_otherInstalledApps.Contains(sourceItem.First()))
                {
                    foreach (var instItem in sourceItem)
                    {
                        m_otherInstalledApps.Remove(instItem);
                        m_favoriteApps.Add(instItem);
                    }
                }
            }
            else if(m_favoriteApps.Contains(sourceItem.First()))
            {
                // The dragged items leave favorites, and the default handler inserts them into the
                // target, which is treated as the other-installed list. The field is then replaced
                // with a copy of that target.
                foreach(var favItem in sourceItem)
                {
                    m_favoriteApps.Remove(favItem);
                }

                m_baseDropHandler.Drop(dropInfo);

                m_otherInstalledApps = new ObservableCollection<ConnectIqItemViewModel>((IEnumerable<ConnectIqItemViewModel>)dropInfo.TargetCollection);
            }
            else if(m_otherInstalledApps.Contains(sourceItem.First()))
            {
                // This mirrors the favorites branch: the dragged items leave the other-installed
                // list, and favorites becomes a copy of the drop target.
                foreach (var instItem in sourceItem)
                {
                    m_otherInstalledApps.Remove(instItem);
                }

                m_baseDropHandler.Drop(dropInfo);

                m_favoriteApps = new ObservableCollection<ConnectIqItemViewModel>((IEnumerable<ConnectIqItemViewModel>)dropInfo.TargetCollection);
            }
            
            // Both notifications are raised on every path that reaches here, including drops where
            // the dragged item was in neither list, so the view rebinds to any replaced
            // collection.
            this.RaisePropertyChanged("OtherInstalledApps");
            this.RaisePropertyChanged("FavoriteApps");
            return;
        }

        /// <summary>
        /// This input bundle is read by the constructor and by SaveListAsync. ConnectIqItems is the
        /// full device order across all types. ArrangedAppItems supplies WatchApp and Activity
        /// lists, and ArrangedWidgetItems supplies every other type.
        /// </summary>
        public class RearrangeItemsCollection
        {
            public AppType Type { get; set; }
            public IEnumerable<ConnectIqItemViewModel> ConnectIqItems { get; set; }
            public IEnumerable<ConnectIqItemViewModel> ArrangedAppItems { get; set; }
            public IEnumerable<ConnectIqItemViewModel> ArrangedWidgetItems { get; set; }
            public bool SupportsFavorites { get; set; }
        }
    }
}
