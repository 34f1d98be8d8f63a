using System.IO;

/// <summary>
/// Compares two XML page documents with DocumentComparer and writes its report to a result stream.
/// </summary>
internal sealed class DocumentComparerTask : OperationBase
{
    private readonly MemoryStream source;
    private readonly MemoryStream target;
    private readonly MemoryStream result;

    /// <summary>
    /// Creates the task; the streams stay the caller's.
    /// </summary>
    public DocumentComparerTask(MemoryStream source, MemoryStream target, MemoryStream result)
    {
        this.source = source;
        this.target = target;
        this.result = result;
    }

    public override void Execute()
    {
        byte[] report = new DocumentComparer(source, target).GetReportStream().ToArray();
        result.SetLength(0);
        result.Write(report, 0, report.Length);
        ReportProgress(100);
    }
}
