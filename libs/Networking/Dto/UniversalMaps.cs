/*
 * Request and response shapes for two map-update flows. In the universal flow, GetUpdatesRequest
 * sends the device XML and grouping and extraction options. The UniversalMaps it gets back each
 * offer MapInstallOptions named by a MapInstallIdentifier. An identifier of that type goes back
 * with the device XML in ActivateUpdatesRequest, and the answer lists MapUnlocks with codes and
 * bytes per file name. The SD card flow's classes mirror this: maps with files and an optional
 * purchasable update, then an activation response with signed card bytes and per-file unlocks.
 */
using System;
using System.Collections.Generic;
using Networking.Omt.Dto.Common;

namespace Networking.Omt.Dto.UniversalMaps
{
    /// <summary>
    /// Product is 0, so an UpdateOptions built from default values groups by Product.
    /// </summary>
    public enum MapGroupingMode
    {
        Product,
        Maximize
    }

    public enum MapExtractionOption
    {
        Files,
        Download
    }

    /// <summary>
    /// NotInstalled is 0 and is the default for an unset InstallationState.
    /// </summary>
    public enum InstallationState
    {
        NotInstalled,
        AwaitingMapInstallation,
        PartialTrial
    }

    public enum UniversalMapState
    {
        NotInstalled
    }

    /// <summary>
    /// None is 0, so a MapRestriction made without setting RestrictionType carries no restriction.
    /// </summary>
    public enum RestrictionType
    {
        None,
        Country
    }

    public record MapRestriction
    {
        public RestrictionType RestrictionType { get; init; }
        public string Country { get; init; }
    }

    public record UpdateOptions(MapGroupingMode GroupingMode, MapExtractionOption ExtractionOption);

    public record GetUpdatesRequest(string DeviceXml, UpdateOptions Options);

    public record ActivateUpdatesRequest(string DeviceXml, MapInstallIdentifier Identifier);

    /// <summary>
    /// Being a record, two identifiers with equal Value strings are equal, so one from a response
    /// can be matched against a stored copy.
    /// </summary>
    public record MapInstallIdentifier(string Value);

    /// <summary>
    /// SizeInBytes here is ulong while MapInstallOption.SizeInBytes is long, so adding them
    /// together needs an explicit conversion.
    /// </summary>
    public record DeliverableOption
    {
        public string Url { get; init; }
        public UrlType Type { get; init; }
        public string Md5 { get; init; }
        public ulong SizeInBytes { get; init; }
    }

    public record MapContent
    {
        public string PartNumber { get; init; }
        public string FileName { get; init; }
        public string ExternalFileName { get; init; }
        public DeliverableOption[] DeliverableOptions { get; init; }
    }

    public record MapInstallOption
    {
        public MapInstallIdentifier Identifier { get; init; }
        public string DisplayName { get; init; }
        public bool IsPreferred { get; init; }
        public string PreviewUrl { get; init; }
        public long SizeInBytes { get; init; }
        public MapContent[] Files { get; init; }
    }

    public record ComputerInstall
    {
        public string Manifest { get; init; }
    }

    /// <summary>
    /// The record's generated equality compares its arrays by reference, so two maps with equal
    /// contents held in separate arrays are not equal.
    /// </summary>
    public record UniversalMap
    {
        public string DisplayName { get; init; }
        public string MapType { get; init; }
        public Release Release { get; init; }
        public bool IsReinstall { get; init; }
        public bool CanUninstall { get; init; }
        public InstallationState InstallationState { get; init; }
        public MapInstallOption[] InstallOptions { get; init; }
        public FileToRemove[] FilesToRemove { get; init; }
        public DownloadHosts DownloadHosts { get; init; }
        public Uri[] EulaUrls { get; init; }
        public ComputerInstall ComputerInstall { get; init; }
        public MapRestriction Restriction { get; init; }
    }

    /// <summary>
    /// A map that is installed on the computer rather than on the device.
    /// </summary>
    public record BundledMap : UniversalMap;

    public class GetUpdatesResponse
    {
        public UniversalMap[] Maps { get; set; }
        public BundledMap[] BundledMaps { get; set; }
    }

    public class UnlockCode
    {
        public string Code { get; set; }
    }

    /// <summary>
    /// Codes and Gma are separate fields, and either may be null if the response leaves it out.
    /// </summary>
    public class MapUnlock
    {
        public string FileName { get; set; }
        public List<UnlockCode> Codes { get; set; }
        public byte[] Gma { get; set; }
    }

    public class ActivateUpdatesResponse
    {
        public MapUnlock[] Unlocks { get; set; }
    }
}

namespace Networking.Omt.Dto.SdCardUpdateService
{
    /// <summary>
    /// This class is named File, so code that also imports System.IO must qualify one of the two
    /// names.
    /// </summary>
    public class File
    {
        public string FileName { get; set; }
        public string PartNumber { get; set; }
        public DeliverableOption[] DeliverableOptions { get; set; }
    }

    /// <summary>
    /// Sizes here are long, whereas DeliverableOption sizes are ulong.
    /// </summary>
    public class PurchasableUpdate
    {
        public string PartNumber { get; set; }
        public long SizeInBytes { get; set; }
        public Release Release { get; set; }
    }

    public class Map
    {
        public string Identifier { get; set; }
        public string DisplayName { get; set; }
        public DownloadHosts DownloadHosts { get; set; }
        public string[] EulaUrls { get; set; }
        public FileToRemove[] FilesToRemove { get; set; }
        public Release Release { get; set; }
        public File[] Files { get; set; }
        public PurchasableUpdate PurchasableUpdate { get; set; }
    }

    public class SdCardUpdateResponse
    {
        public Map[] Maps { get; set; }
    }

    public class FileUnlock
    {
        public string FileName { get; set; }
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// SignedSdCardBytes is the signed card image; Unlocks are matched to files by FileName, and
    /// EmbeddedUnlocks come separately.
    /// </summary>
    public class SdCardActivationResponse
    {
        public byte[] SignedSdCardBytes { get; set; }
        public FileUnlock[] Unlocks { get; set; }
        public EmbeddedUnlock[] EmbeddedUnlocks { get; set; }
    }

    public class DisplayInfoResponse
    {
        public Guid UniqueCardId { get; set; }
        public string DisplayName { get; set; }
    }
}
