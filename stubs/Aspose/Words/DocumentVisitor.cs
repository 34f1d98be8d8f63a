// Stand-in for Aspose.Words (not used: paid licence): walks a document's nodes.
namespace Aspose.Words
{
    /// <summary>
    /// Visits the nodes of a document; <see cref="Node.Accept"/> walks the tree depth-first and calls
    /// the visitor for each node it has a method for.
    /// </summary>
    public abstract class DocumentVisitor
    {
        /// <summary>
        /// Called when the walk reaches a custom XML markup, before its children.
        /// </summary>
        /// <returns>What the walk does next.</returns>
        public virtual VisitorAction VisitCustomXmlMarkupStart(Markup.CustomXmlMarkup customXmlMarkup)
        {
            return VisitorAction.Continue;
        }
    }

    /// <summary>
    /// What a document walk does after a visitor call.
    /// </summary>
    public enum VisitorAction
    {
        /// <summary>Go on into the node's children and then to the next node.</summary>
        Continue
    }
}
