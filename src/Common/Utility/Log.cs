using System;
using System.Diagnostics;

namespace PropertyExpress.Site.Common.Utility
{
    /// <summary>
    /// Writes the errors of the site out through System.Diagnostics.Trace
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Writes the exception out
        /// </summary>
        /// <param name="ex">exception</param>
        public static void Write(Exception ex)
        {
            Trace.TraceError(ex.ToString());
        }
    }
}
