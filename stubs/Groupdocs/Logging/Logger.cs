// Stand-in for the platform's Groupdocs.Logging: writes to standard error, or to the file that
// SetLogFile names.
using System;
using System.IO;

namespace Groupdocs.Logging
{
    /// <summary>
    /// Static logger.
    /// </summary>
    public static class Logger
    {
        private static readonly object Sync = new object();
        private static string logFile;

        /// <summary>
        /// Sends the log to a file instead of standard error; null sends it back.
        /// </summary>
        public static void SetLogFile(string path)
        {
            logFile = path;
        }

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

        public static void Error(string message)
        {
            Write("ERROR", message, null);
        }

        public static void Error(string message, Exception exception)
        {
            Write("ERROR", message, exception);
        }

        private static string Format(string format, object[] args)
        {
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format;
            }
        }

        private static void Write(string level, string message, Exception exception)
        {
            string line = string.Format("{0:u} {1} {2}{3}", DateTime.UtcNow, level, message, exception == null ? string.Empty : Environment.NewLine + exception);
            lock (Sync)
            {
                if (logFile == null)
                {
                    Console.Error.WriteLine(line);
                }
                else
                {
                    File.AppendAllText(logFile, line + Environment.NewLine);
                }
            }
        }
    }
}
