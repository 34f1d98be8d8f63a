// Stand-in for Aspose.Words (not used: paid licence): walks a document's nodes.
namespace Aspose.Words
{
    /// <summary>
    /// Visits the nodes of a document.
    /// </summary>
    public abstract class DocumentVisitor
    {
    }
}
