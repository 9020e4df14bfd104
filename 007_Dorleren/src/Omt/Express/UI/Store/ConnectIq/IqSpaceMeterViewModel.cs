/*
 * Builds the data for a Connect IQ storage and app-slot meter for one device. Callers push the
 * item list with SetItemCollection and the measured free space with SetActualDeviceFreeSpace, and
 * each call reruns CalculateSpace. CalculateSpace takes the installed, non-preloaded items, totals
 * their sizes into one display group per type plus a Free group, and builds a per-slot type list
 * padded with Free entries up to MaxApps. It then raises change notifications so bound views
 * refresh Capacity, the groups, the slot list and the counter label.
 */
namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
   using GalaSoft.MvvmLight;
   using Dorleren.Omt.Express.Models;
   using Dorleren.Omt.Express.Properties;
   using Dorleren.Omt.Express.UI.Converters;
   using NLog;
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using AppType = Networking.ITServices.Dto.ConnectIq.AppType;

   public class IqSpaceMeterViewModel : ViewModelBase
   {
      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

      private readonly IClientDevice m_device;
      private IEnumerable<ConnectIqItemViewModel> m_iqItemCollection;
      private IEnumerable<IqItemDisplayGroupModel> m_iqItemDisplayGroupModelCollection;
      private IEnumerable<UI.Converters.SpaceMeterType> m_installedTypes;
      private long m_actualDeviceFreeSpace;

      /// <summary>
      /// Depends on the item list and the device limit, so CalculateSpace re-raises it after every
      /// update.
      /// </summary>
      public string AppCounterLabel => string.Format(Resources.ConnectIqAppsCounter, NumberOfActiveApps, MaxApps);

      public IEnumerable<UI.Converters.SpaceMeterType> InstalledTypes => m_installedTypes;

      public IEnumerable<IqItemDisplayGroupModel> IqItemCollection => m_iqItemDisplayGroupModelCollection;

      public int NumberOfActiveApps
      {
         get
         {
            if(m_iqItemCollection != null)
            {
               // Uses the same installed and not-preloaded filter as CalculateSpace, so the
               // counter and the meter agree.
               return m_iqItemCollection.Count(x => x.IsInstalled && !x.IqItem.IsPreLoaded);
            }

            return 0;
         }
      }

      public long Capacity
      {
         get
         {
            // installedSize is added back because the measured free space excludes what these
            // items already occupy.
            var installedSize = m_iqItemCollection == null ? 0 : m_iqItemCollection.Where(x => x.IsInstalled && !x.IqItem.IsPreLoaded).Sum(x => x.IqItem.Size) ?? 0;
            // Example: AppSpace 1000, free space 300 and installed items of 500 give Min(1000,
            // 800) = 800. A device without the IQ extension gets a capacity of 0.
            return Math.Min(m_device.XmlDevice.Extensions.IQAppExt?.AppSpace ?? 0, m_actualDeviceFreeSpace + installedSize);
         }
      }

      /// <summary>
      /// A missing extension gives 0, so any installed item then triggers the over-limit warning
      /// and no Free slots are added.
      /// </summary>
      public int MaxApps => m_device.XmlDevice.Extensions.IQAppExt?.MaxApps ?? 0;

      public IqSpaceMeterViewModel(IClientDevice device)
      {
         if(device == null)
         {
            throw new ArgumentNullException(nameof(device));
         }

         m_device = device;
         // The collections start empty so that bindings read empty lists, not null, before the
         // first update.
         m_installedTypes = new List<UI.Converters.SpaceMeterType>();
         m_iqItemCollection = new List<ConnectIqItemViewModel>();
         m_iqItemDisplayGroupModelCollection = new List<IqItemDisplayGroupModel>();
      }

      public void SetItemCollection(IEnumerable<ConnectIqItemViewModel> items)
      {
         m_iqItemCollection = items;
         CalculateSpace();
      }

      public void SetActualDeviceFreeSpace(long freeSpace)
      {
         m_actualDeviceFreeSpace = freeSpace;
         CalculateSpace();
      }

      private void CalculateSpace()
      {
         // When glances are supported, widgets are grouped and slotted as Glance. Both the group
         // type and each slot entry follow this flag.
         bool supportsGlancesFormat = m_device.SupportsCiqGlances;
         var wfm = new IqItemDisplayGroupModel(UI.Converters.SpaceMeterType.WatchFace);
         var wap = new IqItemDisplayGroupModel(UI.Converters.SpaceMeterType.WatchApp);
         var app = new IqItemDisplayGroupModel(supportsGlancesFormat ? UI.Converters.SpaceMeterType.Glance : UI.Converters.SpaceMeterType.Widget);
         var dtf = new IqItemDisplayGroupModel(UI.Converters.SpaceMeterType.DataField);
         var mus = new IqItemDisplayGroupModel(UI.Converters.SpaceMeterType.MusicApp);
         var free = new IqItemDisplayGroupModel(UI.Converters.SpaceMeterType.Free);

         var wfList = new List<UI.Converters.SpaceMeterType>();
         var wapList = new List<UI.Converters.SpaceMeterType>();
         var appList = new List<UI.Converters.SpaceMeterType>();
         var dtfList = new List<UI.Converters.SpaceMeterType>();
         var musList = new List<UI.Converters.SpaceMeterType>();

         // Reset first, so a null item list leaves an empty group list. m_installedTypes keeps its
         // previous value in that case.
         m_iqItemDisplayGroupModelCollection = new List<IqItemDisplayGroupModel>();

         var installed = new List<UI.Converters.SpaceMeterType>();

         long totalInstalledAppsSize = 0;
         if(m_iqItemCollection != null)
         {
            // Count the installed non-preloaded apps to get the space taking used by each type
            foreach(var iqItem in m_iqItemCollection)
            {
               if(iqItem.IsInstalled && !iqItem.IqItem.IsPreLoaded)
               {
                  // Types outside these five cases join no group and take no slot, but their size
                  // still counts toward the installed total.
                  switch(iqItem.IqItem.Type)
                  {
                     case AppType.WatchFace:
                        wfm.Size += iqItem.IqItem.Size ?? 0;
                        wfList.Add(UI.Converters.SpaceMeterType.WatchFace);
                        break;
                     case AppType.WatchApp:
                        wap.Size += iqItem.IqItem.Size ?? 0;
                        wapList.Add(UI.Converters.SpaceMeterType.WatchApp);
                        break;
                     case AppType.Widget:
                        app.Size += iqItem.IqItem.Size ?? 0;
                        appList.Add(supportsGlancesFormat ? UI.Converters.SpaceMeterType.Glance : UI.Converters.SpaceMeterType.Widget);
                        break;
                     case AppType.DataField:
                        dtf.Size += iqItem.IqItem.Size ?? 0;
                        dtfList.Add(UI.Converters.SpaceMeterType.DataField);
                        break;
                     case AppType.Music:
                        mus.Size += iqItem.IqItem.Size ?? 0;
                        musList.Add(UI.Converters.SpaceMeterType.MusicApp);
                        break;
                  }

                  // We're going to include actual available space, preloaded apps are part of this.
                  totalInstalledAppsSize += iqItem.IqItem.Size ?? 0;
               }
            }

            // Sort the installed types in order.
            installed.AddRange(wfList);
            installed.AddRange(wapList);
            installed.AddRange(appList);
            installed.AddRange(dtfList);
            installed.AddRange(musList);

            // Example: with MaxApps 16 and 10 slotted items, 6 Free entries are added, giving 16
            // slots. With 17 items, only the warning is logged and no Free entry is added.
            if(installed.Count > MaxApps)
            {
               Logger.Warn("The number of installed apps exceeds the limit defined in the device's XML.");
            }
            else
            {
               // Add a free icon to each free space.
               var freeAppSlotCount = MaxApps - installed.Count;

               for(var count = 0; count < freeAppSlotCount; count++)
               {
                  installed.Add(UI.Converters.SpaceMeterType.Free);
               }
            }

            m_installedTypes = installed;

            // Because Capacity already includes the installed size, this equals Min(AppSpace −
            // installed, actual free space). With the numbers above, 800 − 500 = 300. It can only
            // be negative when AppSpace is below the installed total.
            var totalFreeAppsSize = Capacity - totalInstalledAppsSize;

            if(totalFreeAppsSize < 0)
            {
               Logger.Warn("The storage space taken by the iq apps exceeds the limit defined in the device's XML.");
               totalFreeAppsSize = 0;
            }

            free.Size = totalFreeAppsSize;

            // Fixed group order, with Free last. The views receive it in this order.
            m_iqItemDisplayGroupModelCollection =
               new List<IqItemDisplayGroupModel>() { wfm, wap, app, dtf, mus, free };
         }

         // Raised even when the item list is null, so bindings pick up the reset groups.
         RaisePropertyChanged(() => Capacity);
         RaisePropertyChanged(() => IqItemCollection);
         RaisePropertyChanged(() => InstalledTypes);
         RaisePropertyChanged(() => AppCounterLabel);
      }

      /// <summary>
      /// One meter segment: a display type and the byte total that CalculateSpace accumulates,
      /// starting from 0.
      /// </summary>
      public class IqItemDisplayGroupModel
      {
         public IqItemDisplayGroupModel(UI.Converters.SpaceMeterType type)
         {
            Type = type;
            Size = 0;
         }

         public UI.Converters.SpaceMeterType Type { get; set; }

         public long Size { get; set; }
      }
   }
}
