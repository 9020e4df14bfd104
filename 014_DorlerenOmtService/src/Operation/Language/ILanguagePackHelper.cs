/*
 * Manages language packs on a device through its IO: set, add, list and clear them. It also
 * normalizes locale strings and gives friendly locale names.
 */
namespace Dorleren.Omt.Service.Operation.Language
{
	using Dorleren.Omt.Device.DataTypes;
	using Dorleren.Omt.Device.IO;

	public interface ILanguagePackHelper
	{
		void SetLanguagePack(IDevice device, IDeviceIO io, string locale);

		void AddLanguagePack(IDevice device, IDeviceIO io, string locale);

		Locales GetLanguagePacks(IDevice device, IDeviceIO io);

		void ClearLanguagePacks(IDevice device, IDeviceIO io);

		string NormalizeLocale(string fullLocale);

		string GetFriendlyLocale(string value);
	}
}
