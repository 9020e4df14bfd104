/*
 * Plain settable container for a consent prompt: its copy blocks, links, headline, two response
 * labels, version and locale.
 */
using Networking.ITServices.Dto;

namespace Dorleren.Omt.Service.Consent
{
    public class ConsentContent
    {
        public ConsentCopy[] Content { get; set; }

        public ConsentLink[] Links { get; set; }

        public string Headline { get; set; }

        public string PrimaryResponseText { get; set; }

        public string SecondaryResponseText { get; set; }

        public string Version { get; set; }

        public string Locale { get; set; }
    }
}
