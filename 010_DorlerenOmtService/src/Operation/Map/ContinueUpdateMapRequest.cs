using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation.Map
{
    /// <summary>
    /// When merged by UpdateMapRequestTransform.TransformWithContinue, a null flag, part number or
    /// locale list here keeps the original request's value, while any non-null value replaces it.
    /// </summary>
    public class ContinueUpdateMapRequest
    {
        /// <summary>
        /// Part Number of map update
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// <para>triState: true, false, null</para>
        /// <para>true: internal installation is allowed and can be done</para>
        /// <para>false: internal installation is not allowed</para>
        /// <para>null: internal installation for SD devices</para>
        /// </summary>
        public bool? AllowInternalInstall { get; set; }

        /// <summary>
        /// <para>triState: true, false, null</para>
        /// <para>true: SD installation is allowed and can be done</para>
        /// <para>false: SD installation is not allowed</para>
        /// <para>null: SD installation for SD devices</para>
        /// </summary>
        public bool? AllowSdInstall { get; set; }

        /// <summary>
        /// List of Locales to install
        /// </summary>
        public List<string> Locales { get; set; }

        public OperationToken Token { get; set; }
    }
}
