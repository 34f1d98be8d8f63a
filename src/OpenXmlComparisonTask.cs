/*
 * Compares the prepared source and target Open XML documents and writes the comparison result into
 * the context's result stream, reporting progress throughout. Execute requires all three prepared
 * streams to be non-null before comparing.
 */
using Groupdocs.Comparison;

internal sealed class OpenXmlComparisonTask : OperationBase
{
    private Context _context;

    public OpenXmlComparisonTask(Context context)
    {
        SetContext(context);
    }

    public Context GetContext()
    {
        return _context;
    }

    private void SetContext(Context context)
    {
        _context = context;
    }

    public override void Execute()
    {
        FileValidator.RequireNonNull("SourcePrepared", GetContext().SourcePrepared);
        FileValidator.RequireNonNull("TargetPrepared", GetContext().TargetPrepared);
        FileValidator.RequireNonNull("ResultPrepared", GetContext().ResultPrepared);

        ReportProgress(10);
        var diff = new Groupdocs.Comparison.Diffs.OpenXmlDiff.OpenXmlDiff(GetContext().SourceDocumentType);
        diff.Progress += delegate(decimal progress)
        {
            // Maps the diff's 0–100 progress into the 10–90 band; for example, 25 becomes 10 + 20
            // = 30.
            ReportProgress(10 + (80*progress/100));
        };

        diff.Compare(GetContext().SourcePrepared, GetContext().TargetPrepared);
        using (var stream = diff.Result)
        {
            // Rewinds the result so CopyTo copies it from the beginning.
            stream.Position = 0;
            stream.CopyTo(GetContext().ResultPrepared);
        }

        ReportProgress(100);
    }
}
