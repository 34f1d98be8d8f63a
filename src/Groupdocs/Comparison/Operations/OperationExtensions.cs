using System;
using Groupdocs.Logging;

namespace Groupdocs.Comparison.Operations
{
    /// <summary>
    /// Runs operations.
    /// </summary>
    public static class OperationExtensions
    {
        /// <summary>
        /// Executes an operation. A failure of a critical operation is thrown again; any other
        /// failure is logged.
        /// </summary>
        /// <returns>
        /// The operation.
        /// </returns>
        public static T RunOperation<T>(this T operation) where T : IOperation
        {
            try
            {
                operation.Execute();
            }
            catch (Exception ex)
            {
                if (operation.IsCritical())
                {
                    throw;
                }

                Logger.Warn(string.Format("Operation {0} failed", operation.GetType().Name), ex);
            }

            return operation;
        }
    }
}
