/*
 * Assembles a Gemini map update from its release, sections, download hosts and removal lists, and
 * derives three values in the constructor. These are whether every section is a reinstall, the
 * highest major.minor release version among the sections, and the total byte size of the distinct
 * downloadable content. Sections and their additional contents are deduplicated by part number, so
 * content shared between sections is counted once in the size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Unit;
using Dorleren.Omt.Service.Download;
using NLog;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.Gemini;


namespace Dorleren.Omt.Service.Update.Map.Gemini
{
    public class GeminiMapUpdate
    {
        public Release                   Release              { get; }
        public IReadOnlyList<GeminiMapSection> Sections             { get; }
        public bool                      IsReinstall          { get; }
        public bool                      IsUpdate             => !IsReinstall;
        public IDownloadHosts            DownloadHosts        { get; }
        public List<GeminiFileToRemove>  FilesToRemove        { get; }
        public List<string>              PartNumbersToRemove  { get; }
        public string                    ReleaseVersion       { get; }
        public long                      TotalSizeOfContent   { get; }
        public MapCareSubscription       Subscription         { get; }
        public string                    XmlTime              { get; }
        public GetUpdatesResponse        UpdatesResponse      { get; }

        public GeminiMapUpdate( 
            Release release, 
            List<GeminiMapSection> sections, 
            IDownloadHosts downloadHosts, 
            List<GeminiFileToRemove> filesToRemove, 
            List<string> partNumbersToRemove, 
            MapCareSubscription subscription,
            string xmlTime,
            GetUpdatesResponse getUpdatesResponse )
        {
            Release             = release ?? throw new ArgumentNullException( nameof(release) );
            Sections            = sections ?? throw new ArgumentNullException( nameof(sections) );
            DownloadHosts       = downloadHosts ?? throw new ArgumentException( nameof(downloadHosts) );
            // IsReinstall is true only when every section is a reinstall; a single section that is
            // not a reinstall makes the whole update an update.
            IsReinstall         = sections.All( x => x.IsReinstall );
            FilesToRemove       = filesToRemove ?? throw new ArgumentException( nameof(filesToRemove) );
            PartNumbersToRemove = partNumbersToRemove ?? throw new ArgumentException( nameof(partNumbersToRemove) );
            Subscription        = subscription;
            XmlTime             = xmlTime;
            UpdatesResponse     = getUpdatesResponse;

            var majorVersionNumber = Sections.Max( s => s.Release.MajorVersion );
            // The minor version is taken only from sections that share the top major version. For
            // example, sections at 3.9 and 4.1 give "4.1", not "4.9".
            var minorVersionNumber = Sections.Where( s => s.Release.MajorVersion == majorVersionNumber ).Max( s => s.Release.MinorVersion );
            ReleaseVersion = majorVersionNumber + "." + minorVersionNumber;

            // One set holds both map image part numbers and additional content part numbers, so a
            // part number seen in either role is counted at most once.
            var uniqueContentKeys = new HashSet<string>();
            var uniqueContents = new List<GeminiContentUrl>();
            foreach ( var section in sections ) {
                // The part number is claimed before the deliverable check below. A section without
                // a Url deliverable still blocks later sections that have the same part number.
                if ( uniqueContentKeys.Add( section.Identifier.MapImagePartNumber ) ) {
                    // Only the first deliverable of type Url counts. A section with none is
                    // skipped together with all of its additional contents.
                    var deliverables = section.Deliverables.FirstOrDefault( d => d.Type == UrlType.Url );
                    if ( deliverables != null ) {
                        uniqueContents.Add( deliverables );
                        foreach ( var content in section.AdditionalContents ) {
                            var contentDeliverable = content.Deliverables.FirstOrDefault( x => x.Type == UrlType.Url );
                            // The null check runs first, so an additional content without a Url
                            // deliverable does not claim its part number in the set.
                            if ( contentDeliverable != null && uniqueContentKeys.Add( content.PartNumber ) ) {
                                uniqueContents.Add( contentDeliverable );
                            }
                        }
                    }
                }
            }

            // Example: two sections that share one part number, each with a 100-byte image, plus
            // one 20-byte additional content give 120.
            TotalSizeOfContent = uniqueContents.Sum( c => c.SizeInBytes ); 
        }
    }
}
