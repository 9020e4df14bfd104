/*
 * Combines a scanned and a stored access point record into one list entry that the UI binds to.
 * Each property reads the scanned record first, then the stored one. With neither record, the item
 * is the manual-entry row: it shows a "+ " label and reports OPEN security. Items sort by display
 * SSID with a case-insensitive, current-culture comparison. IsSavedShowing raises change
 * notifications, while Deleted is a plain flag.
 */
using fitness;
using prop = Dorleren.Omt.Express.Properties;
using System;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Wifi
{
    public class AccessPointItem : ObservableObject, IComparable<AccessPointItem>
    {
        private readonly ScannedAccessPoint m_scannedAccessPoint;
        public ScannedAccessPoint ScannedAccessPoint => m_scannedAccessPoint;

        private readonly StoredAccessPoint m_storedAccessPoint;
        public StoredAccessPoint StoredAccessPoint => m_storedAccessPoint;

        public string SSID
        {
            get
            {
                // If both records are present, the scanned one wins.
                if (m_scannedAccessPoint != null)
                {
                    return m_scannedAccessPoint.ssid;
                }
                else if (m_storedAccessPoint != null)
                {
                    return m_storedAccessPoint.ssid;
                }
                else
                {
                    // Neither record is present, so this is the manual-entry row. Its label is the
                    // localized text with "+ " in front.
                    return "+ " + prop.Resources.WifiAddManually;
                }
            }
        }

        public SecurityType SecurityType
        {
            get
            {
                if (m_scannedAccessPoint != null)
                {
                    return m_scannedAccessPoint.security_type;
                }
                else if (m_storedAccessPoint != null)
                {
                    return m_storedAccessPoint.security_type;
                }
                else
                {
                    // The manual-entry row defaults to OPEN until the user picks a type.
                    return SecurityType.OPEN;
                }
            }
        }

        /// <summary>
        /// Get whether the network is open (no password)
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // True only if every record that is present is OPEN. For example, a scanned OPEN
                // record with a stored WPA2 record gives false, even though SecurityType reports
                // OPEN. With no records at all, the result is true.
                return (m_scannedAccessPoint == null || m_scannedAccessPoint.security_type == SecurityType.OPEN) &&
                    (m_storedAccessPoint == null || m_storedAccessPoint.security_type == SecurityType.OPEN);
            }
        }

        public bool IsStored
        {
            get { return m_storedAccessPoint != null; }
        }

        /// <summary>
        /// Get whether the access point was entered manually
        /// </summary>
        public bool IsManual
        {
            get { return (m_scannedAccessPoint == null && m_storedAccessPoint == null); }
        }

        /// <summary>
        /// Whether markup for a Saved network item is currently showing.
        /// </summary>
        private bool m_isSavedShowing;

        public bool IsSavedShowing
        {
            get { return m_isSavedShowing; }
            // Set stores the value and raises PropertyChanged, so bound markup shows or hides the
            // saved-network section.
            set { Set(() => IsSavedShowing, ref m_isSavedShowing, value); }
        }

        /// <summary>
        /// Changing this raises no notification.
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        /// Both arguments are optional. Omitting both creates the manual-entry item.
        /// </summary>
        public AccessPointItem(ScannedAccessPoint scannedAccessPoint = null, StoredAccessPoint storedAccessPoint = null)
        {
            m_scannedAccessPoint = scannedAccessPoint;
            m_storedAccessPoint = storedAccessPoint;
        }

        public int CompareTo(AccessPointItem other)
        {
            // other must not be null, because its SSID is read directly.
            return String.Compare(SSID, other.SSID, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
