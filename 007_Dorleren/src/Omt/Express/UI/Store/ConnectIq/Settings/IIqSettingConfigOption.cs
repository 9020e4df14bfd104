/*
 * One selectable setting option: the text displayed and its value.
 */
namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    public interface IIqSettingConfigOption
    {
        string Display { get; }
        object Value { get; }
    }
}
