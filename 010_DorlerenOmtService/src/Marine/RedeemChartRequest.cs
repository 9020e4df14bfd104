using Dorleren.Omt.Service.Account;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Specifies settings for the function to redeem chart.
    /// </summary>
    public class RedeemChartRequest
    {
        /// <summary>
        /// Both properties stay null unless set; nothing here checks them.
        /// </summary>
        public IAccount Account { get; set; }
        public IChartInfo ChartInfo { get; set; }
    }
}
