/*
 * Gives a DateTime the Unix timestamp: whole seconds since 1970-01-01 UTC, floored, so 1.9 s
 * becomes 1.
 */
using GMap.NET;
using System;

namespace Balloon_Prediction
{
    public static class ExtensionMethods
    {
        public static double ToTimestamp(this DateTime date)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Math.Floor((date.ToUniversalTime() - epoch).TotalSeconds);
        }
    }
}
