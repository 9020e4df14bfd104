/*
 * Holds the inputs for continuing a map update: part number, nullable internal and SD install
 * flags, locales and the operation token.
 */
using System;
using System.Collections.Generic;
using DeviceXmlUtil;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class ContinueUpdateMapRequest
    {
        public String PartNumber { get; set; }
        public bool? AllowInternalInstall { get; set; }
        public bool? AllowSdInstall { get; set; }
        public List<String> Locales { get; set; }
        public OperationToken Token { get; set; }
    }
}
