using Dorleren.Omt.Service.Device;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Media
{
	/// <summary>
	/// A request to add directories (additional base folders) to the running application
	/// </summary>
	public class UpdateDirectoriesRequest
	{
		/// <summary>
		/// Plain holder with no checks; either property may be null.
		/// </summary>
		private IDetailedDevice m_device;
		private List<string> m_directories;

		public IDetailedDevice Device
		{
			get
			{
				return m_device;
			}

			set
			{
				m_device = value;
			}
		}

		public List<string> Directories
		{
			get
			{
				return m_directories;
			}

			set
			{
				m_directories = value;
			}
		}
	}
}
