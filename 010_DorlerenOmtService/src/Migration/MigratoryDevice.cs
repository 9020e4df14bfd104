/*
 * Combines one device with its per-device settings read from an XML element, as a data contract
 * that can be sent to clients. The static GetMigratoryDevice reads named child elements of that
 * element and fills defaults for any that are missing. It then passes the results, together with
 * the device and OAuth data, to the private constructor. The constructor copies the rejected-map
 * names into a list of its own, and every property is read-only afterwards.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Linq;

using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Util.Net.OAuth;

#endregion

namespace Dorleren.Omt.Service.Migration {
    /// <summary>
    /// Device is declared as the interface IDetailedDevice, so the serializer must be told which
    /// concrete type, DetailedDevice, it may find there.
    /// </summary>
    [ DataContract ]
    [ KnownType( typeof ( DetailedDevice ) ) ]
    public class MigratoryDevice : IExtensibleDataObject {

        #region Fields

        [ DataMember ( Order = 0, Name = "Device" ) ]
        private readonly IDetailedDevice m_device;

        [ DataMember ( Order = 1, Name = "FriendlyName" ) ]
        private readonly string m_friendlyName;

        [ DataMember ( Order = 2, Name = "CanSendUsageData" ) ]
        private readonly bool m_canSendUsageData;

        [ DataMember ( Order = 3, Name = "ShouldAlwaysBackup" ) ]
        private readonly bool m_shouldAlwaysBackup;

        [ DataMember ( Order = 4, Name = "ShouldEraseDataAfterSync" ) ]
        private readonly bool m_shouldEraseDataAfterSync;

        [ DataMember ( Order = 5, Name = "HasSeenActivityTrackerPrompt" ) ]
        private readonly bool m_hasSeenActivityTrackerPrompt;

        [ DataMember ( Order = 6, Name = "HistoricalTransferSpeed" ) ]
        private readonly double m_historicalTransferSpeed;

        /// <summary>
        /// This list belongs to the object alone: the constructor always fills it with a fresh
        /// list, so no caller's sequence is shared.
        /// </summary>
        [ DataMember ( Order = 7, Name = "RejectedMaps" ) ]
        private readonly List<string> m_rejectedMaps;

        [ DataMember ( Order = 8, Name = "OAuthData" ) ]
        private readonly OAuthData m_oauthData;

        [ DataMember ( Order = 9, Name = "IsHybrid" ) ]
        private readonly bool m_isHybrid;

        #endregion

        #region Properties

        public IDetailedDevice Device { get { return m_device; } }
        public string FriendlyName { get { return m_friendlyName; } }
        public bool CanSendUsageData{ get { return m_canSendUsageData; } }
        public bool ShouldAlwaysBackup { get { return m_shouldAlwaysBackup; } }
        public bool ShouldEraseDataAfterSync { get { return m_shouldEraseDataAfterSync; } }
        public bool HasSeenActivityTrackerPrompt { get { return m_hasSeenActivityTrackerPrompt; } }
        public double HistoricalTransferSpeed { get { return m_historicalTransferSpeed; } }
        /// <summary>
        /// Each call wraps the private list in a new read-only view, so callers can read the names
        /// but not change them.
        /// </summary>
        public IReadOnlyCollection<string> RejectedMaps { get { return m_rejectedMaps.AsReadOnly(); } }

        public OAuthData OAuthData{ get { return m_oauthData; } }

        public bool IsHybrid { get { return m_isHybrid; } }

        #endregion

        #region IDataExtensionObject Implementation

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        
        #region Statics

        /// <summary>
        /// The element must be non-null, because every child lookup runs on it directly; device and
        /// oauth are stored as given, without checks. Missing children yield an empty name, false
        /// flags, a speed of 0.0 and no rejected maps.
        /// </summary>
        public static MigratoryDevice GetMigratoryDevice(IDetailedDevice device, XElement element, OAuthData oauth) {

            string friendlyName;
            bool canSendUsageData;
            bool shouldAlwaysBackup, shouldEraseDataAfterSync;
            bool hasSeenActivityTrackerPrompt;
            double historicalTransferSpeed;
            IEnumerable<string> rejectedMaps;
            bool isHybrid;

            XElement _element = element.Element( "FriendlyName" );
            friendlyName = _element != null ? _element.Value : String.Empty;

            _element = element.Element( "CanSendUsageData" );
            // Convert.ToBoolean accepts only true or false in any letter case, ignoring
            // surrounding whitespace. Other text, such as 1, throws FormatException, and the same
            // holds for each flag below.
            canSendUsageData = _element != null && Convert.ToBoolean( _element.Value );

            _element = element.Element( "ShouldAlwaysBackup" );
            shouldAlwaysBackup = _element != null && Convert.ToBoolean( _element.Value );

            _element = element.Element( "ShouldEraseDataAfterSync" );
            shouldEraseDataAfterSync = _element != null && Convert.ToBoolean( _element.Value );

            // The prompt flag is taken from a child named HasSeenActivityTrackerError, not from
            // one named after the property.
            _element = element.Element( "HasSeenActivityTrackerError" );
            hasSeenActivityTrackerPrompt = _element != null && Convert.ToBoolean( _element.Value );

            _element = element.Element( "HistoricalTransferSpeed" );
            historicalTransferSpeed = _element != null ? Convert.ToDouble( _element.Value ) : 0.0;

            _element = element.Element( "RejectedMaps" );

            // Select is lazy, so the values are read only when the constructor calls ToList. Every
            // child element counts regardless of its name:
            // <RejectedMaps><a>X</a><b>Y</b></RejectedMaps> gives X and Y, and an empty
            // RejectedMaps element gives no entries.
            rejectedMaps = _element == null ? new List<string>() : _element.Elements().Select( x => x.Value );
            
            _element = element.Element( "IsHybrid" );
            isHybrid = _element != null && Convert.ToBoolean( _element.Value );

            return new MigratoryDevice( device,
                                        friendlyName,
                                        canSendUsageData,
                                        shouldAlwaysBackup,
                                        shouldEraseDataAfterSync,
                                        hasSeenActivityTrackerPrompt,
                                        historicalTransferSpeed,
                                        rejectedMaps,
                                        isHybrid,
                                        oauth 
                );

        }

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor is private, so instances come only from GetMigratoryDevice or from
        /// deserialization, which bypasses constructors.
        /// </summary>
        private MigratoryDevice(IDetailedDevice device,
                                string friendlyName,
                                bool canSendUsageData,
                                bool shouldAlwaysBackup,
                                bool shouldEraseDataAfterSync,
                                bool hasSeenActivityTrackerPrompt,
                                double historicalTransferSpeed,
                                IEnumerable<string> rejectedMaps,
                                bool isHybrid,
                                OAuthData oauth) {

            m_device = device;
            m_friendlyName = friendlyName;
            m_canSendUsageData = canSendUsageData;
            m_shouldAlwaysBackup = shouldAlwaysBackup;
            m_shouldEraseDataAfterSync = shouldEraseDataAfterSync;
            m_hasSeenActivityTrackerPrompt = hasSeenActivityTrackerPrompt;
            m_historicalTransferSpeed = historicalTransferSpeed;
            m_oauthData = oauth;

            // ToList always creates a new list, detaching the stored names from the caller's
            // sequence. A null argument gives an empty list, so RejectedMaps still has a list to
            // wrap.
            m_rejectedMaps = rejectedMaps == null ? new List<string>() : rejectedMaps.ToList();

            m_isHybrid = isHybrid;

        }

        #endregion

    }
}
