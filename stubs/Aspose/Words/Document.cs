// Stand-in for Aspose.Words (not used: paid licence): the document, the root of the in-memory
// node tree, with its styles, lists and properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Fields;
using Aspose.Words.Lists;
using Aspose.Words.Markup;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    /// <summary>
    /// The root of a node tree, holding the styles and lists its nodes refer to.
    /// </summary>
    public abstract class DocumentBase : CompositeNode
    {
        private readonly StyleCollection styles;
        private readonly ListCollection lists;

        /// <summary>
        /// Makes an empty document whose styles hold only the default paragraph style.
        /// </summary>
        internal DocumentBase()
            : base(null)
        {
            styles = new StyleCollection();
            lists = new ListCollection(this);
        }

        /// <summary>
        /// The styles of the document.
        /// </summary>
        public StyleCollection Styles
        {
            get { return styles; }
        }

        /// <summary>
        /// The lists of the document.
        /// </summary>
        public ListCollection Lists
        {
            get { return lists; }
        }

        /// <summary>
        /// A detached copy of a node (with its children when isImportChildren) owned by this
        /// document. Styles and lists the copy refers to and this document lacks are copied in from
        /// the node's document; with either mode a style this document has by name is used as it is.
        /// </summary>
        public Node ImportNode(Node srcNode, bool isImportChildren, ImportFormatMode importFormatMode)
        {
            Node copy = srcNode.Clone(isImportChildren, this);
            Dictionary<List, List> listCopies = new Dictionary<List, List>();
            for (Node node = copy; node != null; node = node.NextInDocument())
            {
                Paragraph paragraph = node as Paragraph;
                Run run = node as Run;
                if (paragraph != null)
                {
                    ImportStyle(srcNode.Document, paragraph.ParagraphFormat.StyleName);
                    List list = paragraph.ListFormat.List;
                    if (list != null && list.Document != this)
                    {
                        if (!listCopies.ContainsKey(list))
                        {
                            listCopies.Add(list, lists.AddCopy(list));
                        }
                        paragraph.ListFormat.List = listCopies[list];
                    }
                }
                else if (run != null)
                {
                    ImportStyle(srcNode.Document, run.Font.StyleName);
                }
            }
            return copy;
        }

        private void ImportStyle(DocumentBase source, string styleName)
        {
            if (!string.IsNullOrEmpty(styleName) && styles[styleName] == null && source.Styles[styleName] != null)
            {
                styles.AddCopy(source.Styles[styleName]);
            }
        }
    }

    /// <summary>
    /// A Word document held as a node tree.
    /// </summary>
    public class Document : DocumentBase
    {
        private readonly BuiltInDocumentProperties builtInDocumentProperties = new BuiltInDocumentProperties();
        private readonly Range range;
        private string originalFileName;
        private readonly List<string> attachedSchemas = new List<string>();

        /// <summary>
        /// Makes an empty document.
        /// </summary>
        internal Document()
        {
            range = new Range(this);
        }

        /// <summary>
        /// Loads a Word document from the stream's current position.
        /// </summary>
        public Document(Stream stream)
            : this()
        {
            FileStream file = stream as FileStream;
            originalFileName = file == null ? null : file.Name;
            DocxReader.Read(this, stream);
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.Document"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.Document; }
        }

        /// <summary>
        /// The document's whole content.
        /// </summary>
        public Range Range
        {
            get { return range; }
        }

        /// <summary>
        /// The built-in properties (author, last saved by and when).
        /// </summary>
        public BuiltInDocumentProperties BuiltInDocumentProperties
        {
            get { return builtInDocumentProperties; }
        }

        /// <summary>
        /// The name of the file the document was loaded from, or null.
        /// </summary>
        public string OriginalFileName
        {
            get { return originalFileName; }
        }

        /// <summary>
        /// The addresses of the XML schemas the document refers to.
        /// </summary>
        internal List<string> AttachedSchemas
        {
            get { return attachedSchemas; }
        }

        /// <summary>
        /// The macro project's bytes, or null when the document has none.
        /// </summary>
        internal byte[] Macros { get; set; }

        /// <summary>
        /// Writes the document at the stream's current position.
        /// </summary>
        public void Save(Stream stream, SaveFormat saveFormat)
        {
            DocxWriter.Write(this, stream);
        }

        /// <summary>
        /// Writes the document to a file.
        /// </summary>
        public void Save(string fileName, SaveFormat saveFormat)
        {
            using (FileStream stream = File.Create(fileName))
            {
                Save(stream, saveFormat);
            }
        }

        /// <summary>
        /// Writes the document as PDF at the stream's current position.
        /// </summary>
        public void Save(Stream stream, PdfSaveOptions saveOptions)
        {
            new PdfLayout(this).Write(stream, saveOptions.OutlineOptions.DefaultBookmarksOutlineLevel);
        }

        /// <summary>
        /// Accepts every tracked revision: deleted runs go, inserted runs stay as plain runs.
        /// </summary>
        public void AcceptAllRevisions()
        {
            foreach (Run run in GetChildNodes(NodeType.Run, true).Cast<Run>().Where(r => r.RevisionAuthor != null))
            {
                if (run.IsDeleteRevision)
                {
                    run.Remove();
                }
                run.RevisionAuthor = null;
            }
        }

        /// <summary>
        /// Joins each run with the run before it when both have equal font formatting.
        /// </summary>
        /// <returns>The number of runs joined into others.</returns>
        public int JoinRunsWithSameFormatting()
        {
            int joined = 0;
            foreach (Node node in GetChildNodes(NodeType.Run, true))
            {
                Run previous = node.PreviousSibling as Run;
                Run run = (Run)node;
                if (previous != null && previous.Font.HasSameFormatting(run.Font))
                {
                    previous.SetText(previous.Text + run.Text);
                    run.Remove();
                    joined++;
                }
            }
            return joined;
        }

        /// <summary>
        /// Recomputes the results of the fields that show a document property (AUTHOR,
        /// LASTSAVEDBY, FILENAME); the other fields keep the results stored with them.
        /// </summary>
        public void UpdateFields()
        {
            foreach (FieldStart start in GetChildNodes(NodeType.FieldStart, true))
            {
                Field field = start.GetField();
                switch (field.GetCode().Trim().Split(' ')[0].ToUpperInvariant())
                {
                    case "AUTHOR":
                        field.SetResult(builtInDocumentProperties.Author);
                        break;
                    case "LASTSAVEDBY":
                        field.SetResult(builtInDocumentProperties.LastSavedBy);
                        break;
                    case "FILENAME":
                        field.SetResult(Path.GetFileName(originalFileName));
                        break;
                }
            }
        }

        /// <summary>
        /// Recomputes the page layout. Here each PDF save lays the document out afresh, so no
        /// layout is kept to update.
        /// </summary>
        public void UpdatePageLayout()
        {
        }

        /// <summary>
        /// Drops references to external XML schemas.
        /// </summary>
        public void RemoveExternalSchemaReferences()
        {
            attachedSchemas.Clear();
        }

        /// <summary>
        /// Drops the macros.
        /// </summary>
        public void RemoveMacros()
        {
            Macros = null;
        }

        /// <summary>
        /// Drops smart tags, keeping their content.
        /// </summary>
        public void RemoveSmartTags()
        {
            foreach (SmartTag tag in GetChildNodes(NodeType.SmartTag, true))
            {
                while (tag.FirstChild != null)
                {
                    tag.ParentNode.InsertBefore(tag.FirstChild, tag);
                }
                tag.Remove();
            }
        }

        /// <summary>
        /// Drops the styles no paragraph or run names (the default paragraph style stays) and the
        /// lists no paragraph belongs to.
        /// </summary>
        public void RemoveUnusedResources()
        {
            NodeCollection nodes = GetChildNodes(NodeType.Any, true);
            HashSet<string> styleNames = new HashSet<string>(nodes.OfType<Paragraph>().Select(p => p.ParagraphFormat.StyleName)
                .Concat(nodes.OfType<Run>().Select(r => r.Font.StyleName)));
            HashSet<List> lists = new HashSet<List>(nodes.OfType<Paragraph>().Select(p => p.ListFormat.List));
            Style defaultStyle = Styles.GetParagraphStyle(string.Empty);
            Styles.RemoveAll(s => s != defaultStyle && !styleNames.Contains(s.Name));
            Lists.RemoveAll(l => !lists.Contains(l));
        }
    }

    /// <summary>
    /// The built-in properties of a document.
    /// </summary>
    public class BuiltInDocumentProperties
    {
        /// <summary>
        /// Who saved the document last, or null.
        /// </summary>
        public string LastSavedBy { get; set; }

        /// <summary>
        /// The author, or null.
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// When the document was saved last.
        /// </summary>
        public DateTime LastSavedTime { get; set; }
    }

    /// <summary>
    /// A stretch of a document: here always the whole document.
    /// </summary>
    public class Range
    {
        private readonly BookmarkCollection bookmarks;

        internal Range(Document document)
        {
            bookmarks = new BookmarkCollection(document);
        }

        /// <summary>
        /// The bookmarks in the range.
        /// </summary>
        public BookmarkCollection Bookmarks
        {
            get { return bookmarks; }
        }
    }

    /// <summary>
    /// The bookmarks of a range.
    /// </summary>
    public class BookmarkCollection
    {
        private readonly Document document;

        internal BookmarkCollection(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Removes every bookmark start and end, keeping the text between them.
        /// </summary>
        public void Clear()
        {
            foreach (Node node in document.GetChildNodes(NodeType.Any, true))
            {
                if (node is BookmarkStart || node is BookmarkEnd)
                {
                    node.Remove();
                }
            }
        }
    }

    /// <summary>
    /// Imports a node's copy from one document into another.
    /// </summary>
    public class NodeImporter
    {
        private readonly DocumentBase destination;
        private readonly ImportFormatMode importFormatMode;

        /// <summary>
        /// An importer into destination; the nodes to import come from source.
        /// </summary>
        public NodeImporter(DocumentBase source, DocumentBase destination, ImportFormatMode importFormatMode)
        {
            this.destination = destination;
            this.importFormatMode = importFormatMode;
        }

        /// <summary>
        /// A detached copy of the node owned by the destination, as <see cref="DocumentBase.ImportNode"/>.
        /// </summary>
        public Node ImportNode(Node srcNode, bool isImportChildren)
        {
            return destination.ImportNode(srcNode, isImportChildren, importFormatMode);
        }
    }

    /// <summary>
    /// How imported nodes treat styles.
    /// </summary>
    public enum ImportFormatMode
    {
        /// <summary>A style the destination has by name is used as it is.</summary>
        UseDestinationStyles,
        /// <summary>Accepted, not used: imports as UseDestinationStyles.</summary>
        KeepSourceFormatting
    }

    /// <summary>
    /// File formats for <see cref="Document.Save(Stream, SaveFormat)"/>.
    /// </summary>
    public enum SaveFormat
    {
        /// <summary>Office Open XML word-processing package.</summary>
        Docx
    }
}
