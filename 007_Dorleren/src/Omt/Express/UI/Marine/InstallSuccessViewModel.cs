/*
 * Builds the confirmation dialog shown after a product is unlocked on devices: a formatted
 * headline plus one entry per device model. Devices are grouped by model, and each group yields an
 * image, a market segment and one unit-ID line per device. The OK command closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;

using Networking.Omt.Dto.UnitService;

using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Marine
{
    public class InstallSuccessViewModel
        : DialogViewModelBase
    {
        #region Properties

        public string BodyText { get; }

        public IReadOnlyList<DeviceViewModel> Devices { get; }

        public RelayCommand OkCommand { get; }

        #endregion

        #region Constructor

        public InstallSuccessViewModel(
            string productName,
            IEnumerable<DisplayDevice> devices)
        {
            // A null product name leaves the body empty rather than formatting the resource with a
            // missing value.
            this.BodyText = productName != null
                ? string.Format(
                    Properties.Resources.ProductUnlockedToDevices,
                    productName)
                : string.Empty;

            // A null device sequence is treated as empty, so Devices becomes an empty list.
            devices = (devices?.ToList()) ?? new List<DisplayDevice>();
            
            // Groups keep the order in which each model first appears: devices A (model X), B (Y)
            // and C (X) give X with A and C, then Y with B.
            var deviceModelsToModels =
                devices.GroupBy(x => x.DeviceModel);

            this.Devices = deviceModelsToModels
                .Select(group => 
                {
                    string deviceModel = group.Key;
                    // The image comes from the first device in the group that has one, so an
                    // entry's image is null only if no device in the group has one.
                    Uri graphicUri = group.FirstOrDefault(x => x.ImageUri != null)?.ImageUri;
                    // The segment is taken from the first device only, and Unknown is used when
                    // that yields no value.
                    MarketSegment marketSegment = group.FirstOrDefault()?.MarketSegment ?? MarketSegment.Unknown;

                    IEnumerable<string> descriptions = from g
                                                       in @group
                                                       select string.Format(
                                                           Properties.Resources.UnitIDFormat,
                                                           g.UnitId);
                    
                    return new DeviceViewModel(
                        deviceModel,
                        graphicUri,
                        marketSegment,
                        descriptions);
                })
                .ToList()
                .AsReadOnly();

            this.OkCommand = new RelayCommand(this.CloseDialog);
        }

        #endregion

        #region Device View Model

        public class DeviceViewModel
        {
            public string DeviceModel { get; }
                       
            public string GraphicUrl { get; }
                       
            public MarketSegment MarketSegment { get; }
            
            public IReadOnlyList<string> Descriptions { get; }

            #region Constructors

            public DeviceViewModel(
                string deviceModel,
                Uri graphicUrl,
                MarketSegment segment,
                IEnumerable<string> descriptions)
            {
                this.DeviceModel = deviceModel;
                this.GraphicUrl = graphicUrl?.ToString();
                this.MarketSegment = segment;
                this.Descriptions = (descriptions?.ToList() ?? new List<string>()).AsReadOnly();
            }
        }

        #endregion
    }
}
#endregion
