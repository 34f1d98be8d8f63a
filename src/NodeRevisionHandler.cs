using Aspose.Words;
using Groupdocs.Comparison.Common;

/// <summary>
/// Represents a comparison tree node that holds pair of unequal nodes
/// in situation when it is impossible to detect exactly what change has happened with node
/// </summary>
sealed class NodeRevisionHandler : RevisionHandler<Node>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NodeRevisionHandler" /> class.
    /// </summary>
    /// <param name="context">The comparison context.</param>
    public NodeRevisionHandler(ComparisonContext context) : base(context)
    {
    }

    /// <summary>
    /// Adds Changes tracking info to the result node
    /// </summary>
    /// <param name="sourceNode">The source node.</param>
    /// <param name="copyResult">The ready copy of comparison document.</param>
    /// <param name="result">The result.</param>
    public void CompareNodes(Node sourceNode, Node[] copyResult, ref Node result)
    {
        // Copy remains when both sides are present or both are absent.
        var diffType = Groupdocs.Comparison.Common.ChangeType.Copy;

        // Only the first element of copyResult is examined, so the array must be non-null and
        // non-empty.
        if (sourceNode == null && copyResult[0] != null)
        {
            diffType = Groupdocs.Comparison.Common.ChangeType.Insert;
        }
        else if (sourceNode != null && copyResult[0] == null)
        {
            diffType = Groupdocs.Comparison.Common.ChangeType.Delete;
        }
         
        //seems to be changes in page header\footers. Taggin them confuses word, so just change them without real tagging.
        if (
            (sourceNode != null && sourceNode.ParentNode.NodeType == NodeType.HeaderFooter) ||
            (copyResult[0] != null && copyResult[0].ParentNode.NodeType == NodeType.HeaderFooter))
        {
            // This check runs after the insert and delete checks, so it overrides them and the
            // node is returned without markup.
            diffType = Groupdocs.Comparison.Common.ChangeType.Copy;
        }
        // Author and time always come from entry 1 of the context lists.
        result = CreateRevisionMarkup(result, diffType, GetContext().Authors[1], GetContext().Times[1], null);
    }
}
