/*
 * Holds a redeem status code and a chart, neither of them validated, so the chart may be null.
 */
namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Represents response from a redeem chart request.
    /// </summary>
    public class RedeemChartResponse
    {
        private readonly RedeemStatusCode m_status;
        private readonly Chart m_chart;

        public RedeemStatusCode Status
        {
            get { return m_status; }
        }

        public Chart Chart
        {
            get { return m_chart; }
        }

        /// <summary>
        /// Both values are stored as given; nothing here ties the status to whether a chart is
        /// present.
        /// </summary>
        public RedeemChartResponse(RedeemStatusCode status, Chart chart)
        {
            m_chart = chart;
            m_status = status;
        }
    }
}
