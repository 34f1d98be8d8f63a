/*
 * Exception that carries an ErrorReason category alongside its message and can wrap an inner
 * exception; both constructors default the category to General and store it through the Reason
 * property.
 */
using System;

namespace Groupdocs.Comparison.Exceptions
{
    public class ComparisonException : Exception
    {

        public enum ErrorReason
        {
            General, Database, NotSupported, InvalidParameters, QuotaExceeded, ConfigurationProblem, OperationFailed
        }

        private ErrorReason reason;

        public ComparisonException(string message, ErrorReason reason = ErrorReason.General) : base(message)
        {
            Reason = reason;
        }

        public ComparisonException(string message, Exception innerException, ErrorReason reason = ErrorReason.General) : base(message, innerException)
        {
            Reason = reason;
        }

        /// <summary>
        /// The setter is public, so code that catches the exception can change its category; reads
        /// return the value set last.
        /// </summary>
        public ErrorReason Reason
        {
            get
            {
                return reason;
            }

            set
            {
                reason = value;
            }
        }
    }
}
