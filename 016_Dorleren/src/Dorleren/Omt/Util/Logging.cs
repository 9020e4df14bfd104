// The agents name this namespace in a using but take nothing from it; declaring it lets that using resolve.
namespace Dorleren.Omt.Util.Logging
{
}
