/*
 * Immutable pair of a completion flag and a WifiOAuth value, both set only through the
 * constructor.
 */
using Dorleren.Omt.Express.UI.Wifi;

namespace Dorleren.Omt.Express.Models
{
  public class SSOLoginResult
  {
    public WifiOAuth WifiOAuth { get; private set; }
    public bool IsComplete { get; private set; }

    public SSOLoginResult(bool isComplete, WifiOAuth wifiOAuth)
    {
      WifiOAuth = wifiOAuth;
      IsComplete = isComplete;
    }
  }
}
