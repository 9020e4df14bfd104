using System;
using System.Text.RegularExpressions;

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// Shortest times that a busy indicator stays up, so that quick work does not make it flicker.
    /// </summary>
    public static class UiConstants
    {
        public static readonly TimeSpan MiniumExecutionTimeShort = TimeSpan.FromMilliseconds(500);

        public static readonly TimeSpan MiniumExecutionTimeLong = TimeSpan.FromSeconds(1.5);

        /// <summary>Something@domain.tld, with no spaces: what an email setting field accepts.</summary>
        public static readonly Regex EmailValidationRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }
}
