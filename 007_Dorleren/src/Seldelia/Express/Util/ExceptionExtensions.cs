using System;

namespace Dorleren.Omt.Express.Util
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Marks an exception as deliberately ignored without doing anything.
        /// </summary>
        public static void Observe(this Exception exception)
        {
            //no-op - consume this exception quietly
        }
    }
}
