/*
 * Base view model for a node in a music tree with tri-state selection. Checking or unchecking a
 * node pushes the state down to all children, and each change asks the parent to recompute itself
 * as all, none or mixed, which recurses upward. Items already on the device ignore selection
 * changes. Album art is fetched lazily the first time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Service.Util;

namespace Dorleren.Omt.Express.UI.Media
{
	public abstract class MusicItemViewModel : ViewModelBase
	{
        private readonly object m_lock = new object();
		private readonly string m_artist;
		private readonly string m_album;
		private bool? m_isSelected;

		public bool? IsSelected 
		{
			get => m_isSelected;
			// When the current state is null (mixed), any assignment selects. Otherwise only true
			// selects, and false or null clears.
			set => SetIsSelected(!m_isSelected.HasValue || value == true, true, true);
		}
		public bool IsSelectable { get; set; }
		public bool IsExpanded { get; set; }
		public bool IsCollapsable { get; set; }

		public string Title { get; set; }
		public string Description { get; set; }
		public string SecondaryDescription { get; set; }
		public TimeSpan Duration { get; set; }
		public uint? TrackNumber { get; set; }
        public List<MusicItemViewModel> Items { get; set; }
        public MusicItemViewModel Parent { get; set; }

        private string m_albumArt;
        private bool m_albumArtLoaded;
        public string AlbumArt
        {
            get
            {
                lock (m_lock)
                {
                    if (!m_albumArtLoaded)
                    {
                        // Starts a fire-and-forget load, so the first read returns null and the
                        // private setter later raises a change with the cached art. The lock lets
                        // only one load start.
                        _ = LoadAlbumArtAsync();
                        m_albumArtLoaded = true;
                    }
                }

                return m_albumArt;
            }
	        private set => Set(ref m_albumArt, value);
        }

        public bool ExistsOnDevice { get; }

	    public bool IsDrmProtected { get; set; }

        

		protected MusicItemViewModel(string artist, string album, bool existOnDevice)
        {
			m_artist = artist;
		    m_album = album;
		    ExistsOnDevice = existOnDevice;
		    
            m_isSelected = false;
            IsSelectable = true;
		    IsCollapsable = true;
		}

		public void SetIsSelected(bool? value, bool updateChildren, bool updateParent)
		{
		    if (ExistsOnDevice)
		        return;
		    // An unchanged value still raises notifications on this item and its parent, without
		    // touching the children.
		    if (value == m_isSelected)
		    {
		        Parent?.RaisePropertyChanged(nameof(IsSelected));
		        RaisePropertyChanged(nameof(IsSelected));
		        return;
            }
			
			m_isSelected = value;

			if (updateChildren && Items != null)
			{
				foreach (var item in Items)
				{
					// Children don't update the parent, which avoids one recheck per child; the
					// parent is verified once below.
					item.SetIsSelected(m_isSelected, true, false);
				}
			}

			if (updateParent)
				Parent?.VerifySelectState();
			
			RaisePropertyChanged(nameof(IsSelected));
		}

		public void VerifySelectState()
		{
			// Items already on the device count as selected. For example, 2 selected children plus
			// 1 already on the device make this node true.
			if (Items.All(x => x.IsSelected == true || x.ExistsOnDevice == true))
			{
				SetIsSelected(true, false, true);
				return;
			}

			if (Items.Any(x => x.IsSelected == true || x.IsSelected == null))
			{
				SetIsSelected(null, false, true);
				return;
			}

			SetIsSelected(false, false, true);
		}

        private async Task LoadAlbumArtAsync()
        {
            AlbumArt = await AlbumArtCacheManager.GetAsync(m_artist, m_album);
        }
    }
}
