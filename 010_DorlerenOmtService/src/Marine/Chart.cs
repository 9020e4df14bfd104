using System;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Defines a representation of a Chart.
    /// </summary>
    [DataContract]
    public class Chart : IUpdate, IChartInfo
    {
        /// <summary>
        /// Identity and version properties forward to this info, which the constructor requires, so
        /// reading them never fails for a missing info.
        /// </summary>
        [DataMember(Order = 0, Name = "ChartInfo")]
        private readonly ChartInfo m_chartInfo;
        /// <summary>
        /// Null when the chart has no update. The display name, description and coverage image may
        /// also be null.
        /// </summary>
        [DataMember(Order = 1, Name = "Update")]
        private readonly ChartUpdate m_update;        
        [DataMember(Order = 2, Name = "DisplayName")]
        private readonly string m_displayName;
        [DataMember(Order = 3, Name = "ShortDescription")]
        private readonly string m_shortDescription;
        [DataMember(Order = 4, Name = "CoverageImageUrl")]
        private readonly Uri m_coverageImageUrl;

        public ChartUpdate Update
        {
            get { return m_update; }
        }

        public string DisplayName
        {
            get { return m_displayName; }
        }

        public string ShortDescription
        {
            get { return m_shortDescription; }
        }

        public Uri CoverageImageUrl
        {
            get { return m_coverageImageUrl; }
        }

        /// <summary>
        /// Chart implements IChartInfo by delegation, so a Chart and its ChartInfo report the same
        /// key, region, part number, versions and group code.
        /// </summary>
        public IUpdateKey UpdateKey
        {
            get { return m_chartInfo.UpdateKey; }
        }

        public string SellableChartRegionId
        {
            get { return m_chartInfo.SellableChartRegionId; }
        }

        public string DownloadPartNumber
        {
            get { return m_chartInfo.DownloadPartNumber; }
        }

        public int MajorVersion
        {
            get { return m_chartInfo.MajorVersion; }
        }

        public int MinorVersion
        {
            get { return m_chartInfo.MinorVersion; }
        }

        public string GroupCode
        {
            get { return m_chartInfo.GroupCode; }
        }

        /// <summary>
        /// Constructor for a Chart
        /// </summary>
        /// <param name="chartInfo">Information about the version and unique identifier of this chart.</param>
        /// <param name="update">The (optional) update for this chart.</param>
        /// <param name="productName">The name of the product.</param>
        /// <param name="description">A description of the chart.</param>
        /// <param name="coverageImageUrl">The (optional) url for a coverage image.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="chartInfo"/> is null</exception>
        public Chart(ChartInfo chartInfo, ChartUpdate update, string productName, string description, Uri coverageImageUrl)
        {
            if (chartInfo == null)
            {
                throw new ArgumentNullException("chartInfo");
            }

            m_chartInfo = chartInfo;
            m_update = update;
            // The product name is exposed as DisplayName.
            m_displayName = productName;
            m_shortDescription = description;
            m_coverageImageUrl = coverageImageUrl;
        }
    }
}
