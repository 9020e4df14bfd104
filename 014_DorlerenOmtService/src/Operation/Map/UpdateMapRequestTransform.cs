/*
 * Immutable copy of an IUpdateMapRequest with one part swapped: a new map update, the choices from
 * a continue request, or a different device. Every other value comes from the source request. The
 * private constructor falls back to the source request's value when a flag, the part number or the
 * locale list is passed as null.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class UpdateMapRequestTransform : IUpdateMapRequest
    {
        public IDetailedDevice Device { get; }
        public IDeviceMapUpdate MapUpdate { get; }
        public string PartNumber { get; }
        public string AutomotiveBackupPath { get; }
        public bool AllowInternalInstall { get; }
        public bool AllowSdInstall { get; }
        public IReadOnlyList<string> Locales { get; }
        public bool RetainBuiltImage { get; }

        /// <summary>
        /// Keeps every request value except MapUpdate, which becomes mapUpdate.
        /// </summary>
        public static UpdateMapRequestTransform TransformMapUpdate(IUpdateMapRequest request, IDeviceMapUpdate mapUpdate)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (mapUpdate == null) throw new ArgumentNullException(nameof(mapUpdate));

            return new UpdateMapRequestTransform(
                request, mapUpdate, request.AllowInternalInstall, request.AllowSdInstall, request.PartNumber, request.Locales, request.Device);
        }

        /// <summary>
        /// Takes the install permissions, part number and locales from the continue request; if its
        /// part number or locales are null, the original request's values are kept.
        /// </summary>
        public static UpdateMapRequestTransform TransformWithContinue(IUpdateMapRequest request, ContinueUpdateMapRequest continueRequest)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (continueRequest == null) throw new ArgumentNullException(nameof(continueRequest));

            return new UpdateMapRequestTransform(
                request, request.MapUpdate, continueRequest.AllowInternalInstall, continueRequest.AllowSdInstall,
                continueRequest.PartNumber, continueRequest.Locales, request.Device);
        }

        /// <summary>
        /// Identical to the source request except for Device.
        /// </summary>
        public static UpdateMapRequestTransform TransformWithDevice(IUpdateMapRequest request, IDetailedDevice device)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (device == null) throw new ArgumentNullException(nameof(device));

            return new UpdateMapRequestTransform(
                request, request.MapUpdate, request.AllowInternalInstall, request.AllowSdInstall, request.PartNumber, request.Locales, device);
        }

        private UpdateMapRequestTransform(IUpdateMapRequest request, IDeviceMapUpdate mapUpdate, bool? allowInternal, bool? allowSd,
           string partNumber, IReadOnlyList<string> locales, IDetailedDevice device)
        {
            Device = device;
            // AutomotiveBackupPath and RetainBuiltImage have no override and are always copied
            // from the source request.
            AutomotiveBackupPath = request.AutomotiveBackupPath;
            MapUpdate = mapUpdate;
            AllowInternalInstall = allowInternal ?? request.AllowInternalInstall;
            AllowSdInstall = allowSd ?? request.AllowSdInstall;
            PartNumber = partNumber ?? request.PartNumber;
            Locales = locales ?? request.Locales;
            RetainBuiltImage = request.RetainBuiltImage;
        }
    }
}
