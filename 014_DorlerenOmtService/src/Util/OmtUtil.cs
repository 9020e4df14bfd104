/*
 * Builds Client descriptors from a client type, lower-cased once in the constructor, together with
 * the caller's locale, a fixed Windows OS type and the current OS version.
 */
using System;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
using Dorleren.Omt.Service.Shared;


namespace Dorleren.Omt.Service.Util
{
	public class OmtUtil
	{
		public OmtUtil(string clientType)
		{
			if (string.IsNullOrWhiteSpace(clientType))
			{
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(clientType));
			}

			m_clientType = clientType.ToLowerInvariant();
		}

		/// <summary>
		/// The locale is copied unchecked and may be null.
		/// </summary>
		public Client GetClientInfo(string locale)
		{
			return new Client
			{
				ClientType = m_clientType,
				LocaleCode = locale,
				OperatingSystemType = "Windows",
				OperatingSystemVersion = EnvironmentUtil.GetOSVersion()
			};
		}

		private readonly string m_clientType;
	}
}
