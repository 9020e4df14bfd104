using System.Runtime.Serialization;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Represents version and unique identification information for a chart.
    /// </summary>
    [DataContract]
    public class ChartInfo : IChartInfo
    {
        [DataMember(Order = 0, Name = "DownloadPartNumber")]
        private readonly string m_downloadPartNumber;
        [DataMember(Order = 1, Name = "SellableChartRegionId")]
        private readonly string m_sellableChartRegionId;
        [DataMember(Order = 2, Name = "MajorVersion")]
        private readonly int m_majorVersion;
        [DataMember(Order = 3, Name = "MinorVersion")]
        private readonly int m_minorVersion;
        [DataMember(Order = 4, Name = "UpdateKey")]
        private readonly UpdateKey m_updateKey;
        [DataMember(Order = 5, Name = "GroupCode")]
        private readonly string m_groupCode;

        public string SellableChartRegionId
        {
            get { return m_sellableChartRegionId; }
        }

        public string DownloadPartNumber
        {
            get { return m_downloadPartNumber; }
        }

        public int MajorVersion
        {
            get { return m_majorVersion; }
        }

        public int MinorVersion
        {
            get { return m_minorVersion; }
        }

        public IUpdateKey UpdateKey
        {
            get { return m_updateKey; }
        }

        public string GroupCode
        {
            get { return m_groupCode; } 
        }

        /// <summary>
        /// Constructs a new instance of <see cref="ChartInfo"/> class.
        /// </summary>
        /// <param name="partNumber">The unique identifier for the primary chart.</param>
        /// <param name="regionId">The unique identifier of the chart.</param>
        /// <param name="majorVersion">The major chart version.</param>
        /// <param name="minorVersion">The minor chart version.</param>
        /// <param name="groupCode">The group code of the chart.</param>
        public ChartInfo(string partNumber, string regionId, int majorVersion, int minorVersion, string groupCode)
        {
            if (string.IsNullOrWhiteSpace("partNumber"))
            {
                throw new System.ArgumentException("partNumber can not be empty");
            }

            if (string.IsNullOrWhiteSpace("regionId"))
            {
                throw new System.ArgumentException("regionId can not be empty");
            }

            // The part number becomes DownloadPartNumber and the region id becomes
            // SellableChartRegionId.
            m_downloadPartNumber = partNumber;
            m_sellableChartRegionId = regionId;
            // Versions are stored as given with no range enforced, so zero or negative values pass
            // through unchanged.
            m_majorVersion = majorVersion;
            m_minorVersion = minorVersion;
            m_groupCode = groupCode;
            // The update key is always built from the region id as a marine chart key, so two
            // infos with the same region id get keys from the same values whatever their part
            // numbers or versions.
            m_updateKey = new UpdateKey(UpdateType.MarineChart, regionId);
        }
    }
}
