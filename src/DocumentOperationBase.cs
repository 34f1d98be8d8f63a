/*
 * Base for comparison steps that walk a Word document: a document visitor that is also an
 * IOperation, holding a critical flag and a Progress event that derived steps raise through
 * ReportProgress.
 */
using Groupdocs.Comparison.Operations;
using Groupdocs.Engine;

/// <summary>
/// Base of the comparison steps that walk a Word document.
/// </summary>
internal abstract class DocumentOperationBase : Aspose.Words.DocumentVisitor, IOperation
{
    private bool m_critical;
    private bool m_canDisposeStream;

    public event ProgressDelegate Progress;

    public abstract void Execute();

    public bool IsCritical()
    {
        return m_critical;
    }

    public void SetCritical(bool value)
    {
        m_critical = value;
    }

    public void SetCanDisposeStream(bool value)
    {
        m_canDisposeStream = value;
    }

    protected void ReportProgress(decimal progress)
    {
        // The local copy lets the null check and the call see the same delegate, even if handlers
        // change between them.
        ProgressDelegate handler = Progress;
        if (handler != null)
        {
            handler(progress);
        }
    }
}
