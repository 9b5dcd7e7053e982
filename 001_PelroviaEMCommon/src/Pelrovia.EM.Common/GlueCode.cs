using System;
using System.Diagnostics;
using System.Linq;

namespace Pelrovia.EM.Common
{
    public enum LOGLEVEL
    {
        INFO,
        ERROR
    }

    public enum EMLogger
    {
        LeAndFileLogger
    }

    public static class GlueCode
    {
        public delegate void LOGGER(string message, string details, LOGLEVEL level, string source, EMLogger logger, bool sendMail);

        /// <summary>
        /// Writes the entry, with its time and level, to the trace listeners that the program's config names.
        /// </summary>
        public static void Logger(string message, string details, LOGLEVEL level, string source, EMLogger logger, bool sendMail)
        {
            var parts = new[] { DateTime.UtcNow.ToString("u"), source, message, details }.Where(s => !String.IsNullOrEmpty(s));
            Trace.WriteLine(String.Join(" ", parts), level.ToString());
        }
    }
}
