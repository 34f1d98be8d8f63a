using System.Linq;
using Aspose.Words;
using Aspose.Words.Fields;

namespace Groupdocs.Comparison.Diffs.AsposeDiff
{
    /// <summary>
    /// Field helpers for Word documents.
    /// </summary>
    internal static class DocumentFieldUtil
    {
        /// <summary>
        /// Removes every field of the given type, with its code and result.
        /// </summary>
        public static void RemoveFields(Document doc, FieldType type)
        {
            foreach (FieldStart start in doc.GetChildNodes(NodeType.FieldStart, true).ToList())
            {
                // A field nested in one removed before is already gone.
                if (start.FieldType == type && start.ParentNode != null)
                {
                    start.GetField().Remove();
                }
            }
        }
    }
}
