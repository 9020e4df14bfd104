/*
 * Wraps one device map update as a bindable, selectable tab. The constructor picks one content
 * item from the update and turns it into a lightweight golf summary. The display properties read
 * straight from that summary, while IsChecked and IsEnabled raise change notifications through the
 * MvvmLight base class.
 */
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Service.Operation.Map.Golf;
using Dorleren.Omt.Service.Update.Map;
using System;
using System.Linq;

namespace Dorleren.Omt.Express.UI.Updates.Golf
{
    public class GolfChooseMapTab : ViewModelBase
    {
        readonly IDeviceMapUpdate m_update;
        readonly GolfMapUpdateLite m_golfUpdateLite;
        bool m_isEnabled;
        bool m_isChecked;

        public IDeviceMapUpdate Update
        {
            get { return m_update; }
        }

        public GolfMapUpdateLite GolfUpdate
        {
            get { return m_golfUpdateLite; }
        }

        public string DisplayName
        {
            get { return m_golfUpdateLite.DisplayName; }
        }

        public Uri PreviewImage
        {
            get { return m_golfUpdateLite.PreviewImageUrl; }
        }

        public long Size
        {
            get { return m_golfUpdateLite.Size; }
        }

        public bool IsChecked
        {
            get { return m_isChecked; }
            set { Set(() => IsChecked, ref m_isChecked, value); }
        }

        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set { Set(() => IsEnabled, ref m_isEnabled, value); }
        }

        public GolfChooseMapTab(IDeviceMapUpdate update)
        {
            m_update = update;
            // Prefers the first content flagged as recommended and otherwise takes the first
            // content. First throws when AllContent is empty, so an update with no content cannot
            // become a tab.
            IMapContent content = update.AllContent.FirstOrDefault(x => x.IsRecommended) ?? update.AllContent.First();
            m_golfUpdateLite = GolfMapUpdateLite.FromMapContent(content);
            IsEnabled = true;
        }
    }
}
