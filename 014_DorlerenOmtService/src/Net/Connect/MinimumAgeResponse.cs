/*
 * Holds the parsed key-to-minimum-age mapping.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class MinimumAgeResponse
    {
        public Dictionary<string, int> MinimumAges { get; set; }
    }
}
