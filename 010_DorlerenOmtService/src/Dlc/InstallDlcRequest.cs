using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Represents a request to install a completed DLC
    /// </summary>
    public class InstallDlcRequest
    {
        /// <summary>
        /// The device to accept the DLC
        /// </summary>
        public IDetailedDevice Device
        {
            // None of these properties are checked here, so the groups and region list may be
            // null.
            get;
            set;
        }

        /// <summary>
        /// Additional information about one or more downloadables associated with the DLC
        /// </summary>
        public FirstPartyDlcGroup FirstPartyDlc
        {
            get;
            set;
        }
        
        /// <summary>
        /// Safety camera regions to be installed
        /// </summary>
        public List<SafetyCamera.SafetyCameraRegion> SafetyCameraRegions
        {
            get;
            set;
        }

        /// <summary>
        /// The locale used on the device
        /// </summary>
        public string Locale
        {
            get;
            set;
        }

        /// <summary>
        /// Additional information about the ThirdParty Dlc
        /// </summary>
        public ThirdPartyDlcGroup ThirdPartyDlc
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether or not the install should allowed to be kept in internal memory 
        /// </summary>
        public bool AllowInternal
        {
            // AllowInternal and AllowSD are separate flags, so both, one, or neither storage
            // location may be allowed.
            get;
            set;
        }

        /// <summary>
        /// Specifies whether or not the install should allowed to be kept on the SD card
        /// </summary>
        public bool AllowSD
        {
            get;
            set;
        }

        /// <summary>
        /// The product type for this updating container
        /// </summary>
        public ProductType? ProductType
        {
            get;
            set;
        }

        /// <summary>
        /// Represents additional information about 1 or more downloadables associated with a first party DLC
        /// </summary>
        public class FirstPartyDlcGroup
        {
            /// <summary>
            /// The content of the first party DLC
            /// </summary>
            public List<FirstPartyDlcContent> Content
            {
                // Content for the first party DLC together with the part number its files come
                // from.
                get;
                set;
            }

            /// <summary>
            /// The Part Number of the associated download to fetch the content from.
            /// </summary>
            public string DownloadPartNumber
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Content for a third party DLC together with what is needed to activate it.
        /// </summary>
        public class ThirdPartyDlcGroup
        {
            /// <summary>
            /// The content of the third party DLC
            /// </summary>
            public List<ThirdPartyDlcContent> Content
            {
                get;
                set;
            }

            /// <summary>
            /// Specifies the activation url for a 3rd party DLC
            /// </summary>
            public Uri ActivationUrl
            {
                get;
                set;
            }

            /// <summary>
            /// The activation token needed for DLC activation
            /// </summary>
            public string ActivationToken
            {
                get;
                set;
            }
        }
    }
}
