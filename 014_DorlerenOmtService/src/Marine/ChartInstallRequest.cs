using Dorleren.Omt.Service.Account;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Marine
{
	/// <summary>
	/// A request to install charts to the <see cref="InstallPath"/>
	/// </summary>
	public class ChartInstallRequest
	{
		public IAccount Account { get; set; }

		public List<ChartImage> ChartImages { get; set; }

		public string InstallPath { get; set; }

		public bool DoesAccountSupportNMaps { get; set; }

		public bool AllowOverwrite { get; set; }

		public Networking.Omt.Dto.MarineChartService.IChartInfo ChartInfo { get; set; }

		public string ProductName { get; set; }
	}
}
