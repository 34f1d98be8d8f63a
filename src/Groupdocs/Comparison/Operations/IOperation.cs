using Groupdocs.Engine;

namespace Groupdocs.Comparison.Operations
{
    /// <summary>
    /// A step of a comparison.
    /// </summary>
    public interface IOperation : IProgressNotifier
    {
        /// <summary>
        /// Runs the step.
        /// </summary>
        void Execute();

        /// <summary>
        /// Tells whether a failure of the step stops the comparison.
        /// </summary>
        bool IsCritical();
    }
}
