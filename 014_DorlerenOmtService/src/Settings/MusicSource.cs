/*
 * Music source setting; Itunes is zero, so it is the default.
 */
namespace Dorleren.Omt.Service.Settings
{
	public enum MusicSource
	{
		Itunes,
		Manual
	}
}
