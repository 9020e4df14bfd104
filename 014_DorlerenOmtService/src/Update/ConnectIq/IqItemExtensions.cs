/*
 * Maps a service response item field by field onto an IqItem, so IqItem's permission and settings
 * rules apply.
 */
using Networking.ITServices.Dto.ConnectIq;

namespace Dorleren.Omt.Service.Update.ConnectIq
{
	public static class IqItemExtensions
	{
		public static IIqItem AsConnectIqItem(this IqItemResponse i)
		{
			return new IqItem(i.Name, i.AppId, i.DeveloperName, i.Type, i.Size, i.LatestInternalVersionNumber,
			                  i.LatestVersionName, i.PermissionsChanged, i.Permissions, i.HasSettings);
		}
	}
}
