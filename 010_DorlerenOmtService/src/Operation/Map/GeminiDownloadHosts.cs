/*
 * Plain holder of host names: a background primary, a foreground primary and a list of failover
 * hosts.
 */
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class GeminiDownloadHosts
    {
        public String BackgroundPrimaryHost { get; set; }

        public string ForegroundPrimaryHost { get; set; }

        public List<String> FailoverHosts { get; set; }
    }
}
