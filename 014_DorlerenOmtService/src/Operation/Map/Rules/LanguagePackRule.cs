/*
 * Decides whether a map update can go to internal storage by dropping language-specific files.
 * EvaluateAsync returns unapplied when the projection has no internal target or the device's
 * segment supports worldwide coverage. Otherwise it normalizes the locales of the map's additional
 * content and of the existing software updates, and groups both by locale. The locales to keep
 * come from the request, else from the projection's primary and secondary locales, else every
 * locale present. If the map fits once the other locales are dropped, it returns install
 * instructions. Otherwise it checks whether keeping only the largest locale would fit.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Operation.Language;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Networking.Omt;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static Dorleren.Omt.Service.Device.MarketSegmentExtensions;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
    /// <summary>
    /// Uses <see cref="DeviceDataType.AsrDataTypes"/> to determine the priority
    /// of the language pack scheme
    /// </summary>
    public class LanguagePackRule : ICapacityRule
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Used only to look up display info, including the market segment, by the device's
        /// firmware part number.
        /// </summary>
        private readonly IUnitService _unitService;

        public LanguagePackRule(IUnitService unitService)
        {
            _unitService = unitService;
        }

        public async Task<CapacityRuleEvaluation> EvaluateAsync(
            IUpdateMapRequest request,
            IProjection projection,
            IDeviceIO deviceIO)
        {
            // Both values are needed later to build the internal install path, so the rule cannot
            // produce instructions without them.
            if (projection.InternalMapDataType == null || string.IsNullOrWhiteSpace(projection.InternalMapFileName))
            {
                Logger.Info("Language pack rule does not apply. Cannot determine where to install internally.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            // Worldwide-coverage segments skip this rule, so their language content is never
            // trimmed here.
            var unitDisplayInfo = await _unitService.GetUnitDisplayInfoAsync(request.Device.FirmwarePartNumber);
            if (unitDisplayInfo.SegmentType.SupportsWorldWideCoverage())
            {
                Logger.Info("The LanguagePackRule does not apply. The device supports worldwide map coverage.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            var languagePackHelper = new LanguagePackHelper();

            // NormalizeLocale runs twice per item, once to filter and once to pair. Additions
            // whose normalized locale is blank are left out of every locale list, so they are
            // never removed and always stay in the transfer set.
            List<Tuple<string, IAdditionalContent>> additionalLocales = projection.MapContent
                .AdditionalContent
                .Where(addition => !string.IsNullOrWhiteSpace(languagePackHelper.NormalizeLocale(addition.Locale)))
                .Select(addition => Tuple.Create(languagePackHelper.NormalizeLocale(addition.Locale), addition))
                .ToList();
            List<IGrouping<string, IAdditionalContent>> additionalLanguagePacks = additionalLocales
                .GroupBy(x => x.Item1, x => x.Item2).ToList();

            // Same filtering for installed software; software without a usable locale never ends
            // up in the removal list.
            List<Tuple<string, ISoftwareUpdate>> softwareLocales = projection.ExistingSoftwareUpdates
                .Where(software => !string.IsNullOrWhiteSpace(languagePackHelper.NormalizeLocale(software.Locale)))
                .Select(software => Tuple.Create(languagePackHelper.NormalizeLocale(software.Locale), software))
                .ToList();
            List<IGrouping<string, ISoftwareUpdate>> softwareLanguagePacks = softwareLocales
                .GroupBy(x => x.Item1, x => x.Item2).ToList();

            // Device data type keys are matched case-insensitively against the ASR types. The
            // result decides whether an addition's content type marks its locale as supporting
            // ASR.
            List<string> deviceAsrTypes = request.Device.DataTypes.Select(x => x.Key)
                .Intersect(DeviceDataType.AsrDataTypes, StringComparer.OrdinalIgnoreCase)
                .ToList();

            // Builds one summary per locale. Additions add their size and may set the ASR flag,
            // software adds only size, and null sizes count as 0. Example: a "fr" addition of 100
            // with an ASR content type plus "fr" software of 50 gives Locale("fr", 150, true).
            Dictionary<string, Locale> locales = additionalLocales
                .Select(addition => new Locale(addition.Item1, addition.Item2.Size ?? 0, deviceAsrTypes.Contains(addition.Item2.ContentType)))
                .Concat(
                    softwareLocales
                        .Select(software => new Locale(software.Item1, software.Item2.Downloadable.Size ?? 0, false)))
                .GroupBy(x => x.LocaleCode)
                .ToDictionary(x => x.Key, group => new Locale(group.Key, group.Sum(locale => locale.Size), group.Any(locale => locale.SupportsAsr)));

            // Only counts content with a usable locale; the same items feed the per-locale
            // summaries.
            long totalAdditionSize = additionalLanguagePacks
                .SelectMany(x => x)
                .Sum(x => x.Size ?? 0);
            long totalSoftwareSize = softwareLanguagePacks
                .SelectMany(x => x)
                .Sum(x => x.Downloadable.Size ?? 0);
            Logger.Info($"Total size of additions with locales: {totalAdditionSize}");
            Logger.Info($"Total size of software with locales: {totalSoftwareSize}");

            // A null locale list is treated as empty, which triggers the fallbacks below.
            IReadOnlyList<string> requestLocales = request.Locales ?? new List<string>();
            // Kept locales are compared case-insensitively against the group keys.
            var localesToKeep = new HashSet<string>(requestLocales.Select(x => languagePackHelper.NormalizeLocale(x)), StringComparer.OrdinalIgnoreCase);
            if (!requestLocales.Any())
            {
                // The secondary locales are only considered when a primary locale is set.
                if (projection.Locales != null && !string.IsNullOrEmpty(projection.Locales.PrimaryLocale))
                {
                    localesToKeep.Add(languagePackHelper.NormalizeLocale(projection.Locales.PrimaryLocale));
                    localesToKeep.UnionWith(projection.Locales.SecondaryLocales.Select(x => languagePackHelper.NormalizeLocale(x)));
                }
                else
                {
                    // Just keep all locales in the mapset
                    localesToKeep.UnionWith(additionalLanguagePacks.Select(x => x.Key));
                    // With no locale preference anywhere, nothing is marked for removal, so the
                    // first size check only gains the removable internal files.
                    localesToKeep.UnionWith(softwareLanguagePacks.Select(x => x.Key));
                }
            }

            // Additions and/or software that correspond to the locales that don't match the ones
            // matched
            List<IAdditionalContent> additionsToRemove = new List<IAdditionalContent>();
            List<ISoftwareUpdate> softwareToRemove = new List<ISoftwareUpdate>();

            // Every addition in a locale group that is not kept is counted as unnecessary.
            foreach (IGrouping<string, IAdditionalContent> additions in additionalLanguagePacks
                .Where(addition => !localesToKeep.Contains(addition.Key)))
            {
                additionsToRemove.AddRange(additions);
                Logger.Info($"Adding additions for locale {additions.Key} to unnecessary list.");
            }

            foreach (IGrouping<string, ISoftwareUpdate> software in softwareLanguagePacks
                .Where(sw => !localesToKeep.Contains(sw.Key)))
            {
                softwareToRemove.AddRange(software);
                Logger.Info($"Adding software for locale {software.Key} to unnecessary list.");
            }

            // Null sizes are skipped by the nullable Sum.
            long totalSizeOfAdditionsToIgnore = additionsToRemove.Sum(x => x.Size) ?? 0;
            Logger.Info($"Total size of additions to ignore: {totalSizeOfAdditionsToIgnore}");
            long totalSizeOfSoftwareToIgnore = softwareToRemove.Sum(x => x.Downloadable.Size) ?? 0;
            Logger.Info($"Total size of software to remove: {totalSizeOfSoftwareToIgnore}");
            long totalSizeOfAdditionsAndSoftwareToIgnore = totalSizeOfAdditionsToIgnore + totalSizeOfSoftwareToIgnore;

            // Example: content 5000, removable internal files 800 and ignored language content
            // 1200 give a required size of 3000, which fits if InternalFree is at least 3000.
            long requiredSize = projection.TotalSizeOfMapContent
                                - projection.SizeOfRemovableInternalFiles
                                - totalSizeOfAdditionsAndSoftwareToIgnore;

            Logger.Info($"Required size to allow auto-deletion of unnecessary languages: {requiredSize}");

            // Map will fit if we remove all unnecessary languages
            if (requiredSize <= projection.InternalFree)
            {
                // The size fits, but internal installation still needs confirmation, so the
                // required size is returned as a prerequisite instead of instructions.
                if (!request.AllowInternalInstall)
                {
                    Logger.Info("LanguagePack rule could apply if internal installation is allowed.");
                    return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateConfirmInternal(requiredSize, null), false);
                }

                Logger.Info("LanguagePack rule applies. Map fits by removing unnecessary language files.");

                // Starts from a copy of the projection's removable internal files, then adds each
                // dropped software's on-unit path.
                List<string> filesToRemove = new List<string>(projection.RemovableInternalFiles);
                filesToRemove.AddRange(softwareToRemove.Select(x =>
                {
                    string filepath = x.FilePathOnUnit;
                    return filepath;
                }));

                // Except also collapses duplicate entries, because it is a set operation.
                IEnumerable<IAdditionalContent> additionsToTransfer = projection.MapContent.AdditionalContent
                    .Except(additionsToRemove);

                // Target file sits in the internal map data type's folder, which is why both
                // values were required at the start.
                var installFilePath = Path.Combine(projection.InternalMapDataType.FilePath, projection.InternalMapFileName);

                // Removable SD files are passed through unchanged; this rule only chooses the
                // internal files.
                return CapacityRuleEvaluation.CreateSuccess(new InstallInstructions(
                    request.Device.XmlDevice,
                    installFilePath,
                    StorageLocation.Internal,
                    additionsToTransfer,
                    null,
                    filesToRemove,
                    projection.RemovableSdFiles));
            }

            // Total size of language packs without removing any yet
            long totalLanguagePackSize = totalAdditionSize + totalSoftwareSize;
            // Second attempt: assume every language pack is removed except the single largest
            // locale.
            Logger.Info($"Total size of all language pack files: {totalLanguagePackSize}");

            // Get the size of the largest language
            long largestLocaleSize = 0;
            if (locales.Any())
            {
                // Uses the combined addition and software size per locale, so a locale split
                // across both sources counts as one.
                largestLocaleSize = locales.Max(x => x.Value.Size);
                Logger.Info($"Size of largest language pack: {largestLocaleSize}");
            }

            // Total size of all language packs except the largest one - we could try to leave one locale installed
            long locales2totalSize2 = totalLanguagePackSize - largestLocaleSize;

            // Example: packs totalling 2000 with the largest locale at 900 leave 1100 removable,
            // so requiredSize = content - removable internal files - 1100.
            requiredSize = projection.TotalSizeOfMapContent
                           - projection.SizeOfRemovableInternalFiles
                           - locales2totalSize2;

            if (requiredSize <= projection.InternalFree)
            {
                // Same confirmation step as the first check, with the second requiredSize.
                if (!request.AllowInternalInstall)
                {
                    Logger.Info("LanguagePack rule could apply if internal installation is allowed.");
                    return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateConfirmInternal(requiredSize, null), false);
                }

                // Map could fit only of all languages are removed but one
                Logger.Info("LanguagePack rule could apply if all language files except one are removed.");
                // Fits only if all languages but one are removed; every locale summary is handed
                // to the prerequisite, not only those to drop.
                return CapacityRuleEvaluation.CreateWithPrerequisite(Prerequisite.CreateRemoveFiles(locales.Values), false);
            }

            Logger.Info("LanguagePack rule does not apply. Map will not fit even if all language files except one are removed.");
            // Even keeping just one locale, the map does not fit internally.
            return CapacityRuleEvaluation.CreateUnapplied();
        }
    }
}
