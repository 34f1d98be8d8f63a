using System;
using System.IO;

namespace Groupdocs.Web.UI
{
    /// <summary>
    /// Appends the viewer's messages and errors, with their time, to a log file. Writes from all
    /// instances are serialized.
    /// </summary>
    public class Logger
    {
        private static readonly object Sync = new object();
        private readonly string _logFilePath;

        /// <summary>
        /// Initializes a logger.
        /// </summary>
        /// <param name="logFilePath">The log file.</param>
        public Logger(string logFilePath)
        {
            _logFilePath = logFilePath;
        }

        /// <summary>
        /// Writes a message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void LogMessage(string message)
        {
            Write(message);
        }

        /// <summary>
        /// Writes an exception with its stack trace.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void LogException(Exception exception)
        {
            Write(exception.ToString());
        }

        private void Write(string text)
        {
            lock (Sync)
            {
                File.AppendAllText(_logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text + Environment.NewLine);
            }
        }
    }
}
