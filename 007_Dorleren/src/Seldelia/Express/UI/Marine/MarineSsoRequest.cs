/*
 * Carries the state, instructions and optional expected customer that configure a marine sign-on
 * widget.
 */
using Dorleren.Omt.Express.UI.Sso;
using Networking;

namespace Dorleren.Omt.Express.UI.Marine
{
    public class MarineSsoRequest
    {
        public SsoConfig.SsoState State { get; set; }
        public SsoConfig.SsoInstructions Instructions { get; set; }
        public CustomerGuid CustomerGuid { get; set; }
    }
}
