using System;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Represents a chart that is NOT currently installed on the device
    /// as a part of the chart product that is active, but rather supplements
    /// that product as an additional chart.
    /// </summary>
    /// <remarks>
    /// Charts that are installed within the active chart product are updated
    /// during the update cycle. Acessories appear within the active chart product
    /// and should be delivered for update in the same manner as other chart
    /// updates.
    /// 
    /// Example:
    /// Assume the active product is 'North America' and the cloud side delivery
    /// is a 'speed harbor' which is also a version of North America. Speed harbor
    /// will appear as an accessory to North America, but will not be a specific
    /// chart within the North America chart product. The purpose of this class
    /// is to deliver chart delivery objects for such cases.
    /// </remarks>
    public class ChartAddition : IContentDeliverable
    {
        readonly IUpdateKey m_updateKey;
        readonly IContentDeliverable m_deliverable;
        readonly string m_partNumber;

        /// <summary>
        /// Jeppeson uses chart names in their delivery.
        /// Dorleren uses product and accessory names. To facilitate a mapping
        /// between Jepp and Dorleren we give ourselves the chart name as
        /// provided by Jepp. This can be used later to make the correct
        /// product/accessory deliveries.
        /// </summary>
        public string PartNumber { get{ return m_partNumber;}}
        /// <summary>
        /// The update key for this delivery
        /// </summary>
        public IUpdateKey UpdateKey { get{ return m_updateKey;}}

        /// <summary>
        /// The IDownloadHosts for this content
        /// </summary>
        public IDownloadHosts DownloadHosts { get{ return m_deliverable.DownloadHosts;} }
        /// <summary>
        /// The url for the update manifest
        /// </summary>
        public Uri ManifestUrl { get{ return m_deliverable.ManifestUrl;} }
        /// <summary>
        /// Information regarding the location  of the update server
        /// for this product/accessory.
        /// </summary>
        public IDownloadable Downloadable { get{ return m_deliverable.Downloadable;} }
        /// <summary>
        /// Used to verify the contents delivered, post download,
        /// are the same as the contents expected
        /// </summary>
        public string Md5 { get{ return m_deliverable.Md5;} }

        /// <summary>
        /// Construct a new ChartAddition
        /// </summary>
        /// <param name="updateKey">The update key representing the 
        /// accessory to update</param>
        /// <param name="partNumber">The chart number of the chart download</param>
        /// <param name="deliverable">The delivery object</param>
        public ChartAddition(
            IUpdateKey updateKey, 
            string partNumber,
            IContentDeliverable deliverable)
        {
            // All three arguments are required; a blank or whitespace-only part number is rejected
            // along with null.
            if (updateKey == null)
                throw new ArgumentNullException("updateKey");
            if (string.IsNullOrWhiteSpace(partNumber))
                throw new ArgumentException("partNumber can not be null");
            if (deliverable == null)
                throw new ArgumentNullException("deliverable");
            
            m_updateKey = updateKey;
            m_partNumber = partNumber;
            // The download hosts, manifest, downloadable and Md5 properties are read through this
            // object at access time and are not copied.
            m_deliverable = deliverable;
        }
    }
}
