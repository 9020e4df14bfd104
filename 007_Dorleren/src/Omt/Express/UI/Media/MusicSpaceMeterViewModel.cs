using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DeviceXmlUtil;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Converters;
using Dorleren.Omt.Express.UI.Store.ConnectIq;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FileTransfer;
using GalaSoft.MvvmLight;
using NLog;
using SpaceMeterType = Dorleren.Omt.Express.UI.Converters.SpaceMeterType;
 
namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// View model for Music Management space meter control
    /// </summary>
	public class MusicSpaceMeterViewModel : ViewModelBase
	{
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IClientDevice m_device;
        private readonly IOperationService m_operationService;

        private IEnumerable<ConnectIqItemViewModel> m_musicApps;
        private long m_capacity;
	    private long m_freeSpace;
	    private long m_mediaDorlerenDirSize;
	    private bool m_isLoaded;
	    private bool m_selectionExceedsCapacity;

	    /// <summary>
	    /// A collection of MusicItemDisplayGroupModel objects for all 
	    /// parts of the meter that we need to display
	    /// </summary>
        public List<MusicItemDisplayGroupModel> MusicItemCollection
	    {
	        get; private set;
	    }

        /// <summary>
        /// Device capacity
        /// </summary>
        public long Capacity
        {
            get { return m_capacity;  }
	    }

        /// <summary>
        /// Controls the setting and loading of the meter.  Will be true once it 
        /// has finished setting up.
        /// </summary>
        public bool IsLoaded
        {
            get { return m_isLoaded; }
            private set { Set(() => IsLoaded, ref m_isLoaded, value); }
        }

        public bool SelectionExceedsCapacity
        {
            get { return m_selectionExceedsCapacity;  }
            set { Set(ref m_selectionExceedsCapacity, value); }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public MusicSpaceMeterViewModel(IClientDevice device, IOperationService opService)
        {
            if (null == device)
            {
                throw new ArgumentNullException(nameof(device));
            }
            if (null == opService)
            {
                throw new ArgumentNullException(nameof(opService));
            }
            m_device = device;
            m_operationService = opService;

            InitializeMeter();
        }

        /// <summary>
        /// Initialize the meter by partially populating it, in anticipation of querying
        /// the device for actual sizes
        /// </summary>
        public void InitializeMeter()
        {
            IsLoaded = false;
            // Capacity and Free both start at 1, so the placeholder meter has a nonzero total and
            // shows entirely as free space until real sizes arrive.
            m_capacity = 1;

            // Populate all the meter pieces with zero space values.  Eventually 
            // we will fill the zero-values in with actual sizes
            MusicItemCollection = new List<MusicItemDisplayGroupModel>()
            {
                new MusicItemDisplayGroupModel(SpaceMeterType.MyMusicCapacity),
                new MusicItemDisplayGroupModel(SpaceMeterType.OtherCapacity),
                new MusicItemDisplayGroupModel(SpaceMeterType.SelectedMediaCapacity),
                new MusicItemDisplayGroupModel(SpaceMeterType.Free) { Size = 1 },
            };

            RaisePropertyChanged(() => MusicItemCollection);           
        }

        /// <summary>
        /// After we've done some work with the OMT, we can update the meter again to
        /// show what's actually on the device.
        /// </summary>
        public async Task UpdateMeterAsync()
        {
            // This has all the values we'll need to determine 
            // how to fill in the meter.

            await UpdateDeviceMediaSpaceInfoAsync();

            // Update the meter to display all the correct sizes using the most 
            // up-to-date size values
            CalculateSpace(0);

            // Set only after the device query has been awaited and the meter rebuilt from its
            // values.
            IsLoaded = true;
        }

        /// <summary>
        /// Call this when we prepare to sync music to the device.
        /// So we can see how much space we need vs. the amount available
        /// </summary>
        /// <param name="selectedBytes">Selected bytes</param>
        public void SetSelectedBytesValue(long selectedBytes)
        {
            // The selection is not cumulative. Each call replaces the previous selected size
            // rather than adding to it.
            CalculateSpace(selectedBytes);
        }

        /// <summary>
        /// Calculates the space 
        /// </summary>
        private void CalculateSpace(long selectedBytes)
        {
            var myMusic = new MusicItemDisplayGroupModel(SpaceMeterType.MyMusicCapacity);
            var musicApps = new MusicItemDisplayGroupModel(SpaceMeterType.MusicAppsCapacity);
            var other = new MusicItemDisplayGroupModel(SpaceMeterType.OtherCapacity);
            var selected = new MusicItemDisplayGroupModel(SpaceMeterType.SelectedMediaCapacity) { Size = selectedBytes };
            var free = new MusicItemDisplayGroupModel(SpaceMeterType.Free);

            // A new list is assigned on every call because List raises no change events. The
            // RaisePropertyChanged(null) at the end tells bindings to re-read the whole
            // collection.
            MusicItemCollection = new List<MusicItemDisplayGroupModel>();

            // We compute the music app capacity locally (instead of using device capacity values)
            // since we need to include space for pre-loaded apps, and don't have the ability to communicate
            // with the device at the time when we want to know that information.
            if (m_musicApps != null)
            {
                foreach (var i in m_musicApps)
                {
                    if (i.IsInstalled && !i.IqItem.IsPreLoaded)
                    {
                        musicApps.Size += !i.Size.HasValue ? 0 : i.Size.Value;
                    }
                }
            }

            // For example, 500 free bytes and an 800-byte selection give -300. The selection is
            // flagged as exceeding capacity and the free slice is shown as 0.
            long localFreeSpace = m_freeSpace - selectedBytes;
            // The setter raises a change only when the value actually flips.
            SelectionExceedsCapacity = localFreeSpace < 0;
            if (SelectionExceedsCapacity)
            {
                // The exceeded type lets the view render the selected slice differently when it
                // will not fit.
                selected.Type = SpaceMeterType.ExceededSelectedMediaCapacity;
            }

            //gets the selected amount for our selected bytes, so we can render. 
            //subtract the free space from that total for the free space on the device
            free.Size = Math.Max(localFreeSpace, 0);

            // we don't want preloaded apps here since we want to put
            // the valid cacheable app data into the 'music apps' size display
            musicApps.Size = m_device.XmlDevice.Extensions?.IQAppExt?.Apps?.Sum(i => i.MediaCacheSize ?? 0) ?? 0;

            myMusic.Size = m_mediaDorlerenDirSize;
            // Other is the remainder of capacity. For example, 1000 capacity minus 200 free, 100
            // apps and 300 music gives 400. It is not clamped, so it goes negative whenever those
            // three exceed capacity.
            other.Size = m_capacity - m_freeSpace - musicApps.Size - m_mediaDorlerenDirSize;

            MusicItemCollection.Add(myMusic);    // Files synced from the desktop app
            // The music apps slice is added only when its size is positive, so the meter has four
            // or five entries.
            if (musicApps.Size > 0)
            {
                MusicItemCollection.Add(musicApps);  // Files synced from dorleren connect and wifi apps
            }
            MusicItemCollection.Add(other);      // Misc files
            MusicItemCollection.Add(selected);   // Amount of selected new bytes (unsynced)
            MusicItemCollection.Add(free);       // Amount of free space which may not be exactly 
                                                 // capacity minus myMusic minus selected

            RaisePropertyChanged(null);
        }

        /// <summary>
        /// To display the UI, we only need media space information. Do an abridged version of the
        /// full GetDriveInfoAsync operation, get and store these values:
        /// - m_capacity
        /// - m_freeSpace
        /// - m_mediaDorlerenDirSize
        /// </summary>
        private async Task UpdateDeviceMediaSpaceInfoAsync()
        {
            var request = new DriveInfoRequest
            {
                Device = m_device.Device
            };

            // Starting the operation only returns a token. The result is then awaited separately
            // by passing that token back.
            var infoResponse = this.m_operationService.StartGetDriveInfo(request);

            var opRequest = new OperationRequest { Token = infoResponse.Token };
            var response = await m_operationService.GetDriveInfoResultAsync(opRequest);

            // All three values come from the same drive info response, which keeps the meter's
            // arithmetic consistent.
            m_capacity = response.MediaCapacity;
            m_freeSpace = response.MediaFreeSpace;
            m_mediaDorlerenDirSize = response.MediaDorlerenDirSize;
        }

        /// <summary>
        /// Serves as datamodel for the meter within the music section
        /// </summary>
        public class MusicItemDisplayGroupModel
        {
            public MusicItemDisplayGroupModel(SpaceMeterType type)
            {
                Type = type;
                Size = 0;
            }

            public SpaceMeterType Type { get; set; }
            public long Size { get; set; }
        }
    }
}
