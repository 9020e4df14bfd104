using System;

namespace Networking
{
    /// <summary>
    /// Thrown when a request that needs a unit's device-identity sign-in has none.
    /// </summary>
    public class DIAuthorizationException : Exception
    {
        public DIAuthorizationException(UnitId unitId)
            : base($"Unit {unitId} has no device-identity sign-in.")
        {
        }
    }
}
