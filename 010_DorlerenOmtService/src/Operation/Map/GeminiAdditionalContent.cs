/*
 * Plain holder for one piece of extra content: its part number, type, download URLs, locale,
 * reinstall flag and the contents it replaces.
 */
using System;
using System.Collections.Generic;
using Networking.Omt.Dto.Gemini;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class GeminiAdditionalContent
    {
        public string PartNumber { get; set; }
        public String ContentType { get; set; }
        public List<GeminiContentUrl> Deliverables { get; set; }
        public bool IsReinstall { get; set; }
        public string Locale { get; set; }
        public List<GeminiContentToReplace> ContentsToReplace { get; set; }
    }
}
