/*
 * Gives comparison steps a critical flag and the Progress and Finished events; subclasses
 * implement Execute and call ReportProgress and RaiseFinish themselves.
 */
using Groupdocs.Comparison.Operations;
using Groupdocs.Engine;

/// <summary>
/// Base of the comparison steps.
/// </summary>
internal abstract class OperationBase : IOperation
{
    private bool m_critical;

    public event ProgressDelegate Progress;

    /// <summary>
    /// Raised when the step has finished.
    /// </summary>
    public event System.EventHandler Finished;

    public abstract void Execute();

    public bool IsCritical()
    {
        return m_critical;
    }

    public void SetCritical(bool value)
    {
        m_critical = value;
    }

    protected void ReportProgress(decimal progress)
    {
        // Reading the delegate into a local first means a handler removed between the null check
        // and the call cannot leave null to invoke; RaiseFinish does the same.
        ProgressDelegate handler = Progress;
        if (handler != null)
        {
            handler(progress);
        }
    }

    protected void RaiseFinish()
    {
        System.EventHandler handler = Finished;
        if (handler != null)
        {
            handler(this, System.EventArgs.Empty);
        }
    }
}
