/*
 * Holds one DLC install job as a fixed snapshot. The constructor copies everything it needs out of
 * an InstallDlcRequest: the device, first- and third-party content, the activation URL and token,
 * safety camera regions, locale, storage flags and product type. It stores these together with the
 * caller's progress sink and cancellation token.
 */
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using Dorleren.Omt.Service.Operation.Progress;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dorleren.Omt.Service.Operation.Dlc
{
    public class DlcOperationRequest : IOperationRequest
    {
        public CancellationToken CancelToken { get; }
        public IDetailedDevice Device { get; }
        public IReadOnlyList<FirstPartyDlcContent> FirstPartyDlcContent { get; }
        public string FirstPartyDlcDownloadPartNumber { get; }
        public IReadOnlyList<ThirdPartyDlcContent> ThirdPartyDlcContent { get; }
        public Uri ThirdPartyActivationUrl { get; }
        public string ThirdPartyActivationToken { get; }
        public IReadOnlyList<SafetyCameraRegion> SafetyCameraRegions { get; }
        public IProgress<IOperationStatus> Progress { get; }
        public string Locale { get; }
        public bool AllowInternal { get; }
        public bool AllowSD { get; }
        public ProductType? ProductType { get; }

        /// <summary>
        /// Only a null request or a null request.Device throws; every other part of the request may
        /// be missing, and progress is stored without a check, so it may be null.
        /// </summary>
        public DlcOperationRequest(InstallDlcRequest request, IProgress<IOperationStatus> progress, CancellationToken cancelToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            if (request.Device == null)
            {
                throw new ArgumentException("request.Device can not be null");
            }
            this.Device = request.Device;
            // The ?. chains leave a property null rather than empty when the request lacks that
            // section or list. Readers must null-check these lists as well as the part number, URL
            // and token.
            SafetyCameraRegions = request.SafetyCameraRegions?.AsReadOnly();
            FirstPartyDlcContent = request.FirstPartyDlc?.Content?.AsReadOnly();
            FirstPartyDlcDownloadPartNumber = request.FirstPartyDlc?.DownloadPartNumber;
            ThirdPartyDlcContent = request.ThirdPartyDlc?.Content?.AsReadOnly();
            ThirdPartyActivationUrl = request.ThirdPartyDlc?.ActivationUrl;
            ThirdPartyActivationToken = request.ThirdPartyDlc?.ActivationToken;
            Locale = request.Locale;
            AllowInternal = request.AllowInternal;
            AllowSD = request.AllowSD;
            CancelToken = cancelToken;
            this.Progress = progress;
            ProductType = request.ProductType;
        }
    }
}
