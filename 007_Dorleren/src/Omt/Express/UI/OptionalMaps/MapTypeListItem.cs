/*
 * Holds one map type and how many of its items are selected, showing both as "type (count)" for
 * binding.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    public class MapTypeListItem : ViewModelBase
    {
        private int m_selectedCount;
        public int SelectedCount
        {
            get => m_selectedCount;
            set
            {
                // Set returns true only when the value actually changes, so DisplayName is
                // re-announced only then.
                if (Set(ref m_selectedCount, value))
                {
                    RaisePropertyChanged(nameof(DisplayName));
                }
            }
        }

        public string DisplayName => $"{MapType} ({SelectedCount})";
        public string MapType { get; }

        public MapTypeListItem(string mapType)
        {
            MapType = mapType;
        }
    }
}
