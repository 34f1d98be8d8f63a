// Stand-in for the platform's Groupdocs.Logging: writes to standard error.
using System;

namespace Groupdocs.Logging
{
    /// <summary>
    /// Static logger.
    /// </summary>
    public static class Logger
    {
        public static void Debug(string message)
        {
            Write("DEBUG", message, null);
        }

        public static void Debug(string format, params object[] args)
        {
            Write("DEBUG", Format(format, args), null);
        }

        public static void Info(string message)
        {
            Write("INFO", message, null);
        }

        public static void Info(string format, params object[] args)
        {
            Write("INFO", Format(format, args), null);
        }

        public static void Warn(string message)
        {
            Write("WARN", message, null);
        }

        public static void Warn(string format, params object[] args)
        {
            Write("WARN", Format(format, args), null);
        }

        public static void Warn(string message, Exception exception)
        {
            Write("WARN", message, exception);
        }

        public static void Error(string message, Exception exception)
        {
            Write("ERROR", message, exception);
        }

        private static string Format(string format, object[] args)
        {
            return string.Format(format, args);
        }

        private static void Write(string level, string message, Exception exception)
        {
            Console.Error.WriteLine("{0:u} {1} {2}{3}", DateTime.UtcNow, level, message, exception == null ? string.Empty : Environment.NewLine + exception);
        }
    }
}
