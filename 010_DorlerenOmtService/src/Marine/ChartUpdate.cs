using Dorleren.Omt.Service.Update;
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Represents a chart update.
    /// </summary>
    [DataContract]
    public class ChartUpdate : IChartInfo
    {
        /// <summary>
        /// Every IChartInfo member forwards to this info, so an update reports the same identity
        /// and versions as the ChartInfo it was built from.
        /// </summary>
        [DataMember(Order = 0, Name = "ChartInfo")]
        private readonly ChartInfo m_chartInfo;        
        [DataMember(Order = 1, Name = "IsFree")]
        private readonly bool m_isFree;
        /// <summary>
        /// Null for every paid update, and for free updates created without an end date.
        /// </summary>
        [DataMember(Order = 2, Name = "FreeExpiration")]
        private readonly DateTime? m_freeExpiration;

        public bool IsFree
        {
            get { return m_isFree; }
        }

        public DateTime? FreeExpiration
        {
            get { return m_freeExpiration; }
        }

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
        /// Creates a new instance of this class representing a free, beta chart.
        /// </summary>
        /// <param name="chartInfo">The basic identifying information for this chart update.</param>
        /// <param name="freeExpiration">The expiration date of the free chart.</param>
        /// <returns>The newly created chart update instance.</returns>
        public static ChartUpdate CreateFree(ChartInfo chartInfo, DateTime? freeExpiration)
        {
            // A free update may have no expiration date; null is accepted here.
            return new ChartUpdate(chartInfo, true, freeExpiration);
        }

        /// <summary>
        /// Creates a new instance of <see cref="ChartUpdate"/> class, representing a paid, official chart.
        /// </summary>
        /// <param name="chartInfo">The basic identifying information for this chart update.</param>
        /// <returns>The newly created chart update instance.</returns>
        public static ChartUpdate CreatePaid(ChartInfo chartInfo)
        {
            // Paid updates always get a null expiration, which keeps them clear of the check in
            // the constructor.
            return new ChartUpdate(chartInfo, false, null);
        }

        /// <summary>
        /// Private constructor for the ChartUpdate.
        /// </summary>
        /// <param name="chartInfo">The chart's info object which represents version and unique identification info.</param>
        /// <param name="isFree">The flag indicating if this update is free.</param>
        /// <param name="freeExpiration">The expiration date of the free update.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="chartInfo"/> is null</exception>
        /// <exception cref="ArgumentException">If <paramref name="isFree"/> is false AND <paramref name="freeExpiration"/> is NOT null</exception>
        private ChartUpdate(ChartInfo chartInfo, bool isFree, DateTime? freeExpiration)
        {
            // The constructor is private, so only the two factories create updates; together with
            // the check below, a paid update never carries a free expiration.
            if (chartInfo == null)
            {
                throw new ArgumentNullException("chartInfo");
            }

            if (!isFree && freeExpiration != null)
            {
                throw new ArgumentException("Paid updates can not have a free expiration date.");
            }

            m_chartInfo = chartInfo;
            m_isFree = isFree;
            m_freeExpiration = freeExpiration;
            m_isFree = isFree;
        }
    }
}
