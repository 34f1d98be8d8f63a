using Aspose.Words;
using Aspose.Words.Drawing;
using Groupdocs.Comparison.Common;

/// <summary>
/// Defines a <see cref="DrawingML"/> comparison tree node
/// </summary>
sealed class DrawingRevisionHandler : RevisionHandler<DrawingML>
{
    /// <summary>
    /// Holds the inserted drawing, or the deleted one when there is no inserted drawing.
    /// </summary>
    DrawingML drawingImage;
    /// <summary>
    /// Initializes a new instance of the <see cref="DrawingRevisionHandler"/> class.
    /// </summary>
    /// <param name="context">The comparison context.</param>
    public DrawingRevisionHandler(ComparisonContext context) : base(context)
    {

    }

    /// <summary>
    /// Adds a label for a deleted or inserted image and sets the image's screen tip and alternative text.
    /// </summary>
    /// <param name="image">The image.</param>
    private void CompareImage(DrawingML image)
    {
        // This runs from ResolveNode before the image is appended, so the label run lands in the
        // container ahead of the image.
        switch (GetChangeType())
        {
            case ChangeType.Delete:
                {
                    var run = new Run(this.GetContext().Document, StringTable.asf(1286927285));
                    run.Font.Color = this.GetContext().DeleteStyleRun.Font.Color;

                    this.GetContext().CurrentContainer.AppendChild(run);
                    // The chained assignment gives the screen tip and the alternative text the
                    // same text.
                    image.ScreenTip = image.AlternativeText = StringTable.asf(1286927250);

                    break;
                }
            case ChangeType.Insert:
                {
                    var run = new Run(this.GetContext().Document, StringTable.asf(1286927238));
                    run.Font.Color = this.GetContext().InsertStyleRun.Font.Color;

                    this.GetContext().CurrentContainer.AppendChild(run);
                    image.ScreenTip = image.AlternativeText = StringTable.asf(1286927330);
                    break;
                }
            // Other change types get no label, and the image text is left as is.
            default:
                break;
        }

    }
    /// <summary>
    /// Compares two drawings; the result is left unchanged.
    /// </summary>
    /// <param name="source">The source drawing.</param>
    /// <param name="target">The target drawing.</param>
    /// <param name="resultCopy">The result copy.</param>
    /// <param name="resultNode">The result node.</param>
    public void CompareDrawings(DrawingML source, DrawingML target, DrawingML[] resultCopy, ref Node resultNode)
    {
    }

    protected internal override Node ResolveNode(DrawingML importedCopy, DrawingML originalNode)
    {
        CompareImage(importedCopy);
        return importedCopy;
    }
    public override Aspose.Words.Node ProcessNode()
    {
        // When both drawings exist, the change type stays as it was set before.
        if (GetInsertedNode() != null)
        {
            drawingImage = GetInsertedNode();
            if (GetDeletedNode() == null)
            {
                MarkAsInserted();
            }
        }
        else if (GetDeletedNode() != null)
        {
            drawingImage = GetDeletedNode();
            MarkAsDeleted();
        }
        // The base class picks the same node: inserted first, then deleted.
        return base.ProcessNode();
    }
}
