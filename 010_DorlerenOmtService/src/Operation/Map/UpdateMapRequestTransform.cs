using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation.Map
{
    /// <summary>
    /// Allows decorating an <see cref="IUpdateMapRequest"/> with an <see cref="IDeviceMapUpdate"/> for passing to operations.
    /// This allows us to poll for a map update and then execute on that same update.
    /// </summary>
    public class UpdateMapRequestTransform : IUpdateMapRequest
    {
        /// <summary>
        /// Device the map is being prepared on
        /// </summary>
        public IDetailedDevice Device { get; }

        /// <summary>
        /// Map Update being applied
        /// </summary>
        public IDeviceMapUpdate MapUpdate { get; }

        /// <summary>
        /// Part Number of map update
        /// </summary>
        public string PartNumber { get; }

        /// <summary>
        /// <para>The path on the host machine that should be used to store computer
        /// component backups.unlock files </para>
        /// </summary>
        public string AutomotiveBackupPath { get; }

        /// <summary>
        /// <para> true: internal installation is allowed and can be done</para>
        /// <para> false: internal installation is not allowed</para>
        /// </summary>
        public bool AllowInternalInstall { get; }

        /// <summary>
        /// <para> true: SD installation is allowed and can be done</para>
        /// <para> false: SD installation is not allowed</para>
        /// </summary>
        public bool AllowSdInstall { get; }

        /// <summary>
        /// List of Locales to install
        /// </summary>
        public IReadOnlyList<string> Locales { get; }

        /// <summary>
        /// Flag on whether we should retain the built image (for debugging purposes).
        /// FOR INTERNAL USE ONLY  - DO NOT DOCUMENT / EXPOSE TO USERS!
        /// </summary>
        public bool RetainBuiltImage { get; }

        /// <summary>
        /// Transforms a request into a new one but updating the <see cref="IDeviceMapUpdate"/>
        /// </summary>
        /// <param name="request">Original Request</param>
        /// <param name="mapUpdate">MapUpdate to expose</param>
        /// <returns>A new <see cref="UpdateMapRequestTransform"/></returns>
        public static UpdateMapRequestTransform TransformMapUpdate(IUpdateMapRequest request, IDeviceMapUpdate mapUpdate)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (mapUpdate == null)
            {
                throw new ArgumentNullException(nameof(mapUpdate));
            }

            // The request's own flags are non-nullable, so the constructor never falls back for
            // them; only the map update is replaced.
            return new UpdateMapRequestTransform(request, mapUpdate, request.AllowInternalInstall, request.AllowSdInstall,
                request.PartNumber, request.Locales, request.Device);
        }

        /// <summary>
        /// Transforms a request and the resulting continue into a new request
        /// </summary>
        /// <param name="request">original request</param>
        /// <param name="continueRequest">continue request</param>
        /// <returns>a mashup of the <paramref name="request"/> and <paramref name="continueRequest"/></returns>
        public static UpdateMapRequestTransform TransformWithContinue(IUpdateMapRequest request, ContinueUpdateMapRequest continueRequest)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (continueRequest == null)
            {
                throw new ArgumentNullException(nameof(continueRequest));
            }

            // Keeps the original device and map update; null continue values fall back to the
            // original request in the constructor.
            return new UpdateMapRequestTransform(request, request.MapUpdate, continueRequest.AllowInternalInstall,
                continueRequest.AllowSdInstall, continueRequest.PartNumber, continueRequest.Locales, request.Device);
        }

        /// <summary>
        /// Transforms a request and the resulting continue into a new request
        /// </summary>
        /// <param name="request">original request</param>
        /// <param name="device">Device to replace the request's</param>
        /// <returns>a mashup of the <paramref name="request"/> and <paramref name="device"/></returns>
        public static UpdateMapRequestTransform TransformWithDevice(IUpdateMapRequest request, IDetailedDevice device)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if(device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            // Only the device changes; every other value is taken from the original request.
            return new UpdateMapRequestTransform(request, request.MapUpdate, request.AllowInternalInstall, request.AllowSdInstall,
                request.PartNumber, request.Locales, device);
        }

        /// <summary>
        /// AutomotiveBackupPath and RetainBuiltImage always come from the request unchanged, so no
        /// transform can override them.
        /// </summary>
        private UpdateMapRequestTransform(IUpdateMapRequest request, IDeviceMapUpdate mapUpdate, bool? allowInternal, bool? allowSd, string partNumber, IReadOnlyList<string> locales, IDetailedDevice device)
        {
            Device = device;
            AutomotiveBackupPath = request.AutomotiveBackupPath;
            MapUpdate = mapUpdate;
            // A null override keeps the request's value: AllowSdInstall null with the request's
            // true gives true, while an explicit false replaces it.
            AllowInternalInstall = allowInternal ?? request.AllowInternalInstall;
            AllowSdInstall = allowSd ?? request.AllowSdInstall;
            // An empty part number or empty locale list is not null and therefore replaces the
            // request's value.
            PartNumber = partNumber ?? request.PartNumber;
            Locales = locales ?? request.Locales;
            RetainBuiltImage = request.RetainBuiltImage;
        }
    }
}
