/*
 * Combines the sections of one map release into a single update, deriving a release version, a
 * reinstall flag and the total download size; all three are computed once in the constructor, so
 * later edits to the passed-in lists are not reflected in them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Unit;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Operation.Map;

namespace Dorleren.Omt.Service.Update.Map.Gemini
{
    public class GeminiMapUpdate
    {
        public List<GeminiFileToRemove> FilesToRemove { get; private set;}
        public List<string> PartNumbersToRemove { get; private set; }

        public string ReleaseVersion { get; private set; }
        public GeminiRelease Release { get; private set; }
        public IReadOnlyList<GeminiMapSection> Sections { get; private set; }
        public bool IsReinstall { get; private set; }
        public bool IsUpdate { get { return !IsReinstall; } }
        public IDownloadHosts DownloadHosts { get; private set; }
        public long TotalSizeOfContent  { get; private set; }
        public MapCareSubscription Subscription { get; private set; }
        public string XmlTime { get; private set; }

        /// <summary>
        /// Subscription and xmlTime may be null; an empty sections list passes the null checks but
        /// makes the Max call below throw InvalidOperationException.
        /// </summary>
        public GeminiMapUpdate(GeminiRelease release, List<GeminiMapSection> sections, IDownloadHosts downloadHosts, List<GeminiFileToRemove> filesToRemove, List<string> partNumbersToRemove, MapCareSubscription subscription, string xmlTime)
        {
            Release = release ?? throw new ArgumentNullException("release");
            Sections = sections ?? throw new ArgumentNullException("sections");
            DownloadHosts = downloadHosts ?? throw new ArgumentException("downloadHosts");
            // The update is a reinstall only when every section is one.
            IsReinstall = sections.All(x => x.IsReinstall);
            FilesToRemove = filesToRemove ?? throw new ArgumentException("filesToRemove");
            PartNumbersToRemove = partNumbersToRemove ?? throw new ArgumentException("partNumbersToRemove");
            Subscription = subscription;
            XmlTime = xmlTime;

            // Sections at 3.9, 4.1 and 4.2 give "4.2", because the minor comes only from sections
            // with the top major.
            int major = Sections.Max(s => s.Release.MajorVersion);
            int minor = Sections.Where(s => s.Release.MajorVersion == major).Max(s => s.Release.MinorVersion);
            ReleaseVersion = major + "." + minor;

            // One set holds section and add-on part numbers alike, so content repeated across
            // sections is sized only once, at its first occurrence.
            HashSet<string> ids = new HashSet<string>();
            List<GeminiContentUrl> allUrls = new List<GeminiContentUrl>();
            foreach (var section in sections)
            {
                if (ids.Add(section.Identifier.MapSectionPartNumber))
                {
                    // Only the first Deliverable-type URL of a section counts.
                    var deliverable = section.Deliverables.FirstOrDefault(d => d.GeminiUrlType == GeminiUrlType.Deliverable);
                    if (deliverable != null)
                    {
                        allUrls.Add(deliverable);

                        // Additional content is only counted when the section's deliverable was found.
                        foreach (var addtnl in section.AdditionalContents)
                        {
                            var add = addtnl.Deliverables.FirstOrDefault(x => x.GeminiUrlType == GeminiUrlType.Deliverable);
                            // An add-on without a deliverable does not reserve its part number.
                            if (add != null && ids.Add(addtnl.PartNumber))
                            {
                                allUrls.Add(add);
                            }
                        }
                    }
                 }
            }

            // An empty URL list sums to zero.
            TotalSizeOfContent = allUrls.Sum(c => c.SizeInBytes);
        }
 
    }
}
