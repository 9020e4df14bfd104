// DorlerenDevice names this namespace in a using but takes nothing from it; declaring it lets that using resolve.
namespace Dorleren.Omt.Device.DataTypes.Serialization
{
}
