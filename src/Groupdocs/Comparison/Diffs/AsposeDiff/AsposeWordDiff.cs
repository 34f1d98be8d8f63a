/*
 * Builds one Aspose.Words result document that marks the differences between a source document and
 * one or more revised documents. Each input is first flattened in place: revisions are accepted,
 * fields are replaced by their text, and macros, smart tags and bookmarks are removed. The result
 * starts as an emptied copy of the first revised document that holds the styles of all inputs plus
 * six marker styles. MergeTwoSequences then aligns the top-level nodes of all inputs position by
 * position, imports one node per position, and hands paragraphs, rows, cells, shapes and runs to
 * helper comparers that receive this instance as shared context. It then recurses into the
 * children of each composite node.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Lists;
using Groupdocs.Comparison.Common;



namespace Groupdocs.Comparison.Diffs.AsposeDiff
{
    /// <summary>
    /// Holds the per-session state that ParagraphComparer, NodeRevisionHandler and RunChangeWriter
    /// reach through the instance passed to them: the result document, the marker styles, authors,
    /// times and statistics. A session must be started with CompareDocuments or MergeDocuments
    /// before either Save overload is called.
    /// </summary>
    public class AsposeWordDiff : ComparisonContext
    {
        /// <summary>
        /// Cursor fields that Initialize resets to zero, or to null for the container, at the start
        /// of every session.
        /// </summary>
        int currentNodeIndex = 0;
        uint currentNodeLevel = 0;
        int currentChangeIndex = 0;
        /// <summary>
        /// The result document; it stays null until ResetDocument runs, which is what the Save
        /// overloads check for.
        /// </summary>
        Document document;
        CompositeNode currentContainer;
        /// <summary>
        /// Current Node Index
        /// </summary>
        public int CurrentNodeIndex { get { return currentNodeIndex; } }
        private void SetCurrentNodeIndex(int value) { currentNodeIndex = value; }
        /// <summary>
        /// Current Node Level
        /// </summary>
        public uint CurrentNodeLevel { get { return currentNodeLevel; } }
        private void SetCurrentNodeLevel(uint value) { currentNodeLevel = value; }
        /// <summary>
        /// Current Change Index
        /// </summary>
        public int CurrentChangeIndex { get { return currentChangeIndex; } set { currentChangeIndex = value; } }
        /// <summary>
        /// Document containing changes
        /// </summary>
        public Document Document { get { return document; } }
        private void SetDocument(Document value) { document = value; }
        /// <summary>
        /// Current container
        /// </summary>
        public CompositeNode CurrentContainer { get { return currentContainer; } }
        private void SetCurrentContainer(CompositeNode value) { currentContainer = value; }

        /// <summary>
        /// Maps the hash code of an input composite node to the imported composite node in the
        /// result. Only the list-based MergeTwoSequences overload uses it, to find where a child
        /// belongs.
        /// </summary>
        readonly Dictionary<int, CompositeNode> nodesMap = new Dictionary<int, CompositeNode>();

        bool styleChangesDetectionEnabled;
        /// <summary>
        /// Detect changes in Styles
        /// </summary>
        public bool StyleChangesDetectionEnabled
        {
            get { return styleChangesDetectionEnabled; }
            set { styleChangesDetectionEnabled = value; }
        }

        /// <summary>
        /// Inserted paragraph style
        /// </summary>
        public Style InsertStyleParagraph { get { return insertStyleParagraph; } }
        private void SetInsertStyleParagraph(Style value) { insertStyleParagraph = value; }

        /// <summary>
        /// Deleted paragraph style
        /// </summary>
        public Style DeleteStyleParagraph { get { return deleteStyleParagraph; } }
        private void SetDeleteStyleParagraph(Style value) { deleteStyleParagraph = value; }

        /// <summary>
        /// Chabged paragraph style
        /// </summary>
        public Style StyleChangedStyleParagraph { get { return styleChangedStyleParagraph; } }
        private void SetStyleChangedStyleParagraph(Style value) { styleChangedStyleParagraph = value; }

        /// <summary>
        /// Inserted Run style
        /// </summary>
        public Style InsertStyleRun { get { return insertStyleRun; } }
        private void SetInsertStyleRun(Style value) { insertStyleRun = value; }

        /// <summary>
        /// Deleted Run style
        /// </summary>
        public Style DeleteStyleRun { get { return deleteStyleRun; } }
        private void SetDeleteStyleRun(Style value) { deleteStyleRun = value; }

        /// <summary>
        /// Changed Run style
        /// </summary>
        public Style StyleChangedStyleRun { get { return styleChangedStyleRun; } }
        private void SetStyleChangedStyleRun(Style value) { styleChangedStyleRun = value; }

        /// <summary>
        /// The six marker styles are created in the result document by PrepareStyles on every
        /// session.
        /// </summary>
        Style insertStyleParagraph;
        Style deleteStyleParagraph;
        Style styleChangedStyleParagraph;
        Style insertStyleRun;
        Style deleteStyleRun;
        Style styleChangedStyleRun;

        //authors positions in array
        const int SourceDocAuthorPos = 0;
        /// <summary>
        /// Authors and Times share one layout: index 0 is the source document and index 1 onward
        /// are the revised documents, in the order they were passed.
        /// </summary>
        const int TargetDocAuthorPos = 1;

        //changes times positions in arrays
        const int SourceDocTimePos = 0;
        const int TargetDocTimePos = 1;


        string[] authors;
        /// <summary>
        /// Authors
        /// </summary>
        public string[] Authors { get { return authors; } }
        private void SetAuthors(string[] value) { authors = value; }

        DateTime[] times;
        /// <summary>
        /// Times
        /// </summary>
        public DateTime[] Times { get { return times; } }
        private void SetTimes(DateTime[] value) { times = value; }

        /// <summary>
        /// Cleared at the start of each session by Initialize.
        /// </summary>
        Hashtable listsRefs;
        /// <summary>
        /// Lists
        /// </summary>
        public Hashtable ListsRefs { get { return listsRefs; } }
        private void SetListsRefs(Hashtable value) { listsRefs = value; }

        /// <summary>
        /// Counts of composite nodes found, matched and unmatched; Initialize replaces it with a
        /// fresh instance on each session.
        /// </summary>
        DiffStat stat;
        /// <summary>
        /// Differencies Statistics
        /// </summary>
        public DiffStat Stat { get { return stat; } }
        private void SetStat(DiffStat value) { stat = value; }

        /// <summary>
        /// Reset to ChangeType.None before each node is compared, so the state from one node does
        /// not carry over to the next.
        /// </summary>
        ChangeType previousDiffType;
        /// <summary>
        /// Type of the previous change
        /// </summary>
        public ChangeType PreviousDiffType
        {
            get { return previousDiffType; }
            set { previousDiffType = value; }
        }

        /// <summary>
        /// The lists table and the statistics exist from construction, so Initialize can clear them
        /// without a null check.
        /// </summary>
        public AsposeWordDiff()
        {
            SetListsRefs(new Hashtable());
            SetStat(new DiffStat());
        }

        /// <summary>
        /// Changes the caller's document in place. Revisions are accepted first so that the later
        /// steps see only the final text. Runs with the same formatting are then joined, so the
        /// comparison works on fewer and longer runs.
        /// </summary>
        private static void AcquireChanges(Document document)
        {
            // we can accept all changes in the document using this method
            document.AcceptAllRevisions();
            // always use this method when dealing with "style type runs". this method will optimize any changes to a minimum
            document.JoinRunsWithSameFormatting();
            // Any exception inside this block is swallowed, and the removals that follow still
            // run; a field that was only partly processed is left as it is.
            try
            {
                document.UpdateFields();
                // table of contents and hyperlink fields are removed
                DocumentFieldUtil.RemoveFields(document, FieldType.FieldTOC);
                DocumentFieldUtil.RemoveFields(document, FieldType.FieldHyperlink);

                Field field;
                // MoveToField with true places the builder just after the field end, so the result
                // text is written beside the field and survives when Remove deletes the field code
                // and its old result.
                DocumentBuilder builder = new DocumentBuilder(document);
                // The field starts are listed first, since each pass removes a field from the tree.
                foreach (FieldStart fieldStart in document.GetChildNodes(NodeType.FieldStart, true).ToList())
                {

                    field = fieldStart.GetField();
                    builder.MoveToField(field, true);
                    builder.Write(field.Result);

                    // be sure to remove the field
                    field.Remove();
                }

            }
            catch // for some "problem" documents such as "headAnsiContainingCues.doc"                
            {
                //do nothing
            }

            // remove external links
            document.RemoveExternalSchemaReferences();

            // remove macros
            document.RemoveMacros();

            // remove smart tags
            document.RemoveSmartTags();

            // remove redundant resources
            document.RemoveUnusedResources();

            // remove bookmarks
            document.Range.Bookmarks.Clear();

        }

        /// <summary>
        /// Resets per-session state so one instance can run several comparisons in a row; the
        /// result document itself is replaced separately by ResetDocument.
        /// </summary>
        void Initialize()
        {
            ListsRefs.Clear();
            nodesMap.Clear();
            SetCurrentNodeIndex(0);
            this.currentNodeLevel = 0;
            currentChangeIndex = 0;
            SetCurrentContainer(null);
            SetStat(new DiffStat());
        }

        /// <summary>
        /// Throws ArgumentNullException for a null Aspose document, otherwise flattens it. A null
        /// RevisedWordDocument wrapper fails earlier, when the caller reads its Document property.
        /// </summary>
        private static void ValidateDocument(Document doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("document");
            }
            AcquireChanges(doc);   
        }

        /// <summary>
        /// Start compare session
        /// </summary>
        /// <param name="sourceDocument">Source document</param>
        /// <param name="targetDocument">Target document</param>
        public void CompareDocuments(RevisedWordDocument sourceDocument, RevisedWordDocument targetDocument)
        {

            // Both inputs are flattened before anything else, because the result is built from the
            // target after this step.
            ValidateDocument(sourceDocument.Document);
            ValidateDocument(targetDocument.Document);


            Initialize();


            // The result is built from the target, so its page setup, lists and styles are the
            // starting point, while its body is emptied.
            ResetDocument(targetDocument.Document);


            // Styles are merged source first, then target. The marker styles are added last, so
            // their names must not clash with existing style names.
            AddStyles(Document, sourceDocument.Document);

            AddStyles(Document, targetDocument.Document);

            PrepareStyles(Document);


            SetAuthors(new string[2]);
            SetTimes(new DateTime[2]);


            Authors[SourceDocAuthorPos] = GetPrintingAuthor(sourceDocument);
            Times[SourceDocTimePos] = GetPrintingTime(sourceDocument);

            Authors[TargetDocAuthorPos] = GetPrintingAuthor(targetDocument);
            Times[TargetDocTimePos] = GetPrintingTime(targetDocument);


            // Only the direct children of the document, its sections, are taken here; deeper
            // levels are reached by recursion in MergeTwoSequences.
            var srcNodes = sourceDocument.Document.GetChildNodes(NodeType.Any, false).ToArray();
            // A single-element array of revision sequences, so that the same merge routine serves
            // both one target and many revisions.
            var dstNodes = new[] { targetDocument.Document.GetChildNodes(NodeType.Any, false).ToArray() };

            // A null parent means that the nodes at this level are appended to the result document
            // itself.
            MergeTwoSequences(srcNodes, dstNodes
                , null
                );

            // update on we are done
            try
            {
                // Layout and field updates run last. Exceptions are swallowed, so the merged
                // content is kept even if these updates fail.
                Document.UpdatePageLayout();
                Document.UpdateFields();
            }
            catch
            {
                // do nothing
            }


        }

        /// <summary>
        /// Aligns the source sequence s1 with every revision sequence in s2, so that equal indexes
        /// refer to corresponding nodes. For each index it imports one node into parent and lets
        /// the type-specific comparers mark the change. It then recurses into the children at that
        /// index, with the imported node as the new parent. Entries in s2 are replaced with their
        /// aligned arrays.
        /// </summary>
        private void MergeTwoSequences(Node[] s1, IList<Node[]> s2, CompositeNode parent)
        {
            // The longest revision is aligned with s1 first, and then every other revision is
            // aligned with the new s1. For example, if s1 has 3 nodes and the revisions have 4 and
            // 2, the 4-node one drives s1, and the 2-node one is realigned. The loop runs again
            // until every revision has exactly s1.Length entries.
            do
            {
                //find max children
                var maxChildren = s2.OrderByDescending(x => x.Length).FirstOrDefault();
                int indexMaxChildren = s2.IndexOf(maxChildren);
                int count = s2.Count;
                var arrays = NodeComparer.AlignNodes(s1, maxChildren);
                s1 = arrays[0].ToArray();
                s2[indexMaxChildren] = arrays[1].ToArray();

                for (int i = 0; i < count; i++)
                {
                    if (i != indexMaxChildren)
                    {
                        arrays = NodeComparer.AlignNodes(s1, s2[i]);
                        s2[i] = arrays[1].ToArray();
                    }
                }
            } while (s2.Any(x => x.Length != s1.Length));
            int max = s1.Length;
            for (int i = 0; i < max; i++)
            {
                //get any of not null childer node
                Node node = s2.Select(x => x[i]).FirstOrDefault(x => (x != null)) ?? s1[i];
                // The node is taken from the first revision that has one at this index, and
                // otherwise from the source, so content present only in the source still reaches
                // the result. An index that is empty on every side stops the merge with an
                // exception.
                if (node == null)
                {
                    throw new InvalidOperationException(String.Concat("SEquences do not match by ",i," element"));
                }
                //deserialize list if any
                Aspose.Words.Lists.List list = null;
                // The list reference is detached from a list paragraph before the shallow import
                // and put back on the original node right after it. The import therefore does not
                // carry the list itself, but the input document keeps its list formatting.
                int listLevelNumber = 0;
                //if node is paragraph and belongs to list
                if (node.NodeType == NodeType.Paragraph)
                {
                    Paragraph par = (Paragraph)node;
                    if (par.IsListItem)
                    {
                        list = par.ListFormat.List;
                        listLevelNumber = par.ListFormat.ListLevelNumber;
                        par.ListFormat.List = null;
                    }
                }
                // UseDestinationStyles maps imported formatting onto the result document's styles,
                // which AddStyles has already filled with all input styles.
                NodeImporter importer = new NodeImporter(node.Document, Document.Document, ImportFormatMode.UseDestinationStyles);
                // A shallow import: children are not copied here but are merged by the recursive
                // call below.
                Node targetNode = importer.ImportNode(node, false);
                // The switch below can replace targetNode, but the recursion must still hang
                // children under the node imported here, so it is kept aside.
                Node importedNode = targetNode;
                CompositeNode currentParent = parent ?? Document.Document;
                //deserialize List
                if (list != null)
                {
                    Paragraph par = (Paragraph)node;
                    par.ListFormat.List = list;
                    par.ListFormat.ListLevelNumber = listLevelNumber;
                }
                //
                PreviousDiffType = ChangeType.None;
                bool inserted=false;
                switch (targetNode.NodeType)
                {
                    // Rows and cells get the source node together with the revision node at this
                    // index from every revision; a null on any side means the node is missing from
                    // that document.
                    case NodeType.Row:
                    case NodeType.Cell:
                        {
                            NodeRevisionHandler handler = new NodeRevisionHandler(this);
                            Node[] array = s2.Select(x => x[i]).ToArray();
                            handler.CompareNodes(s1[i], array, ref targetNode);
                            break;
                        }

                    case NodeType.Paragraph:
                        // A paragraph inside a structured document tag is skipped, without being
                        // appended or recursed into, because the tag itself is imported deep and
                        // already contains it.
                        if (node.ParentNode.NodeType == NodeType.StructuredDocumentTag) continue;
                        ParagraphComparer paragraphComparer = new ParagraphComparer(this);
                        // The cast lets null entries through, so a revision without this paragraph
                        // passes null to CompareParagraph.
                        Paragraph[] revisionParagraphs = s2.Select(x => x[i]).Cast<Paragraph>().ToArray();
                        paragraphComparer.CompareParagraph((Paragraph)node, (Paragraph)s1[i], revisionParagraphs, ref targetNode);
                        break;

                    case NodeType.Shape:
                    case NodeType.OfficeMath:
                        {
                            // The shape's position within its parent is taken from the first
                            // revision, or from the source when the first revision lacks it, so
                            // the shape can be put back at the same index in the result.
                            int beforePos = -1;
                            NodeRevisionHandler handler = new NodeRevisionHandler(this);
                            Node[] revisionNodes = s2.Select(x => x[i]).ToArray();
                            if (revisionNodes[0] != null)
                                beforePos = revisionNodes[0].ParentNode.IndexOf(revisionNodes[0]);
                            else if (s1[i] != null)
                                beforePos = s1[i].ParentNode.IndexOf(s1[i]);

                            handler.CompareNodes(s1[i], revisionNodes, ref targetNode);
                            //add to a proper place
                            if (beforePos == -1) break;
                            // If the recorded index is beyond the current children of the parent,
                            // the node is appended at the end instead. For example, beforePos 2
                            // with only 2 children present falls through to AppendChild.
                            int count = currentParent.ChildNodes.Count;
                            if (count <= beforePos) break;
                            currentParent.InsertBefore(targetNode, currentParent.ChildNodes[beforePos]);
                            inserted = true;
                            break;
                        }

                    case NodeType.Run:
                        Run run = (Run)targetNode;
                        // A run with text is skipped here, neither appended nor recursed into.
                        // Only an empty run is passed to RunChangeWriter, whose returned node
                        // takes its place.
                        if (run.Text != String.Empty) continue;
                        RunChangeWriter runWriter = new RunChangeWriter(this);
                        targetNode = runWriter.AppendNodeWithChange(String.Empty, ChangeType.Copy, run);
                        break;

                    // Structured document tags are imported deep, with all their content, which is
                    // why their paragraphs are skipped above.
                    case NodeType.StructuredDocumentTag:
                        targetNode = Document.ImportNode(node, true, ImportFormatMode.UseDestinationStyles);
                        break;
                }
                // Every node that was not placed by index is appended, including shapes whose
                // index was unknown or out of range.
                if (!inserted)
                {
                    currentParent.AppendChild(targetNode);
                }
                //now if node is composite we do proceed recursively
                if (node is CompositeNode)
                {
                    // A composite node counts as unmatched when it exists in exactly one of the
                    // source and the first revision; the other revisions are not consulted for
                    // this count.
                    Stat.TotalCompositeNodes++;
                    //is this composite node not existing in any doc
                    if (((s1[i] != null) && (s2[0][i] == null)) || ((s1[i] == null) && (s2[0][i] != null)))
                        Stat.NotMatchedCompositeNodes++;
                    else
                        Stat.MatchedCompositeNodes++;

                    // Children are gathered per side at the same index, and an empty array stands
                    // in where that side has no node or a non-composite one, so the recursion can
                    // align them again.
                    Node[] composites = GetChildNodes(s1, i);
                    var array = s2.Select(x => GetChildNodes(x, i)).ToList();
                    MergeTwoSequences(composites, array, importedNode as CompositeNode);
                }
            }
        }


        /// <summary>
        /// Get child nodes if source is not empty
        /// </summary>
        private static Node[] GetChildNodes(IList<Node> all, int i)
        {
            // A missing node or a leaf yields an empty array, never null, so the alignment in
            // MergeTwoSequences always receives a sequence.
            if (all[i] == null)
                return new Node[] { };

            CompositeNode composite = all[i] as CompositeNode;

            if (composite == null)
                return new Node[] { };

            return composite.GetChildNodes(NodeType.Any, false).ToArray();
        }

        /// <summary>
        /// Merge several documents
        /// </summary>
        /// <param name="sourceDocument">Source document as a baseline</param>
        /// <param name="documents">Revised documents to merge</param>
        public void MergeDocuments(RevisedWordDocument sourceDocument, RevisedWordDocument[] documents)
        {

            // Every input is flattened in place before merging, including all revised documents.
            ValidateDocument(sourceDocument.Document);
            foreach (var doc in documents)
            {
                ValidateDocument(doc.Document);
            }

            Initialize();

            // The result starts as an emptied copy of the first revised document, so an empty
            // documents array fails here.
            ResetDocument(documents[0].Document);
            
            // Styles are merged from the source and then from each revision in order, so later
            // documents are applied last.
            AddStyles(Document, sourceDocument.Document);

            foreach (var doc in documents)
            {
                AddStyles(Document, doc.Document);
            }

            PrepareStyles(Document);
            
            // One slot for the source plus one per revision, indexed as described at the position
            // constants.
            SetAuthors(new string[documents.Length + 1]);
            SetTimes(new DateTime[documents.Length + 1]);
            
            Authors[SourceDocAuthorPos] = GetPrintingAuthor(sourceDocument);
            Times[SourceDocTimePos] = GetPrintingTime(sourceDocument);

            for (int i = 0; i < documents.Length; i++)
            {
                Authors[i + 1] = GetPrintingAuthor(documents[i]);
                Times[i + 1] = GetPrintingTime(documents[i]);
            }
            Node[] src = sourceDocument.Document.GetChildNodes(NodeType.Any, false).ToArray();
            // One top-level sequence per revision; MergeTwoSequences realigns them all with the
            // source.
            var dstNodes = documents.Select(x=> x.Document.GetChildNodes(NodeType.Any, false).ToArray()).ToList();
            MergeTwoSequences(src, dstNodes, null);
        }

        /// <summary>
        /// Add missed styles
        /// </summary>
        /// <param name="Target">Target documnet</param>
        /// <param name="Source">Source document containing styles for merge</param>
        private static void AddStyles(DocumentBase target, DocumentBase source)
        {
            // Styles are matched by exact, case-sensitive name. A missing style is copied in
            // whole; for an existing one only font and paragraph formatting are passed to the
            // helpers, while its other properties are left as they are.
            var styles = source.Styles.Cast<Style>();
            foreach (Style style in styles)
            {
                Style styleDestination = target.Styles.Cast<Style>().FirstOrDefault(x => style.Name.Equals(x.Name, StringComparison.Ordinal));
                if (styleDestination == null)
                {
                    target.Styles.AddCopy(style);
                }
                else
                {
                    // Only character and paragraph styles can have fonts.
                    if (style.Font != null && styleDestination.Font != null)
                    {
                        // The null checks skip style types that lack a font or a paragraph format,
                        // such as table or list styles.
                        WordFormattingHelpers.CopyFontFormatting(style.Font, styleDestination.Font);
                    }
                    // Only paragraph styles can have paragraph format.
                    if (style.ParagraphFormat != null && styleDestination.ParagraphFormat != null)
                    {
                        WordFormattingHelpers.CopyParagraphFormatting(style.ParagraphFormat, styleDestination.ParagraphFormat);
                    }
                }
            }
        }

        /// <summary>
        /// Merge sequences
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="other">The other.</param>
        private void MergeTwoSequences(List<Node> source, List<Node>[] other)
        {
            // Walks already aligned sequences flat, by index, instead of recursing. Each node's
            // parent in the result is looked up through nodesMap using the hash code of its input
            // parent, so a parent must appear earlier in the lists than its children. A parent
            // that cannot be found falls back to the result document root.
            int max = source.Count;
            for (int i = 0; i < max; i++)
            {
                //get any of not null childer node
                Node node = other.Select(x => x[i]).FirstOrDefault(x => (x != null)) ?? source[i];
                // Same node choice as the array-based overload: the first non-null revision node,
                // then the source node, and an exception when all sides are empty.
                if (node == null)
                {
                    throw new InvalidOperationException(String.Concat("SEquences do not match by ",i," element"));
                }
                // Document nodes are skipped, since the result document already plays that role.
                if (node.NodeType != NodeType.Document)
                {
                    int parentHash = node.ParentNode.GetHashCode();
                    Node targetNode = Document.ImportNode(node, false, ImportFormatMode.UseDestinationStyles);
                    // Any input node from any side that was registered for a parent maps to the
                    // same imported parent, so children from the source and the revisions land
                    // together.
                    CompositeNode parent = nodesMap.ContainsKey(parentHash) ? nodesMap[parentHash] : Document.Document;
                    if (node is CompositeNode)
                    {
                        Stat.TotalCompositeNodes++;
                        //is this composite node not existing in any doc
                        if (((source[i] != null) && (other[0][i] == null)) || ((source[i] == null) && (other[0][i] != null)))
                            Stat.NotMatchedCompositeNodes++;
                        else
                            Stat.MatchedCompositeNodes++;
                        // Only the first registration of a hash code is kept, and later nodes with
                        // the same hash code do not overwrite it.
                        if (source[i] != null)
                        {
                            int iSourceHash = source[i].GetHashCode();
                            if (!nodesMap.ContainsKey(iSourceHash))
                            {
                                nodesMap.Add(iSourceHash, targetNode as CompositeNode);
                            }
                        }
                        foreach (var variant in other)
                        {
                            Node o = variant[i];
                            if (o != null)
                            {
                                int iOtherHash = o.GetHashCode();
                                if (!nodesMap.ContainsKey(iOtherHash))
                                {
                                    nodesMap.Add(iOtherHash, targetNode as CompositeNode);
                                }
                            }
                           
                        }
                    }
                    // Reset for each node, as in the array-based overload.
                    PreviousDiffType = ChangeType.None;

                    switch (targetNode.NodeType)
                    {
                        case NodeType.Paragraph:
                            // Paragraphs inside a structured document tag are skipped because the
                            // tag is imported deep below.
                            if (node.ParentNode.NodeType == NodeType.StructuredDocumentTag) continue;
                            ParagraphComparer paragraphComparer = new ParagraphComparer(this);
                            Paragraph[] revisionParagraphs = other.Select(x => x[i]).Cast<Paragraph>().ToArray();
                            paragraphComparer.CompareParagraph((Paragraph)node, source[i] as Paragraph, revisionParagraphs, ref targetNode);
                            break;

                        case NodeType.Shape:
                        case NodeType.OfficeMath:
                            int beforePos = -1;
                            NodeRevisionHandler revisionHandler = new NodeRevisionHandler(this);
                            var otherNodes = (other.Select(x => x[i])).ToArray();
                            //
                            if (otherNodes[0] != null)
                                beforePos = otherNodes[0].ParentNode.IndexOf(otherNodes[0]);
                            else if (source[i] != null)
                                beforePos = source[i].ParentNode.IndexOf(source[i]);

                            revisionHandler.CompareNodes(source[i], otherNodes, ref targetNode);
                            //add to a proper place
                            if (beforePos == -1) break;
                            // Unlike the array-based overload, a shape placed by index uses
                            // continue to skip the final AppendChild; an unknown or out-of-range
                            // index falls through to break and is appended.
                            int count = parent.ChildNodes.Count;
                            if (count <= beforePos) break;
                            parent.InsertBefore(targetNode, parent.ChildNodes[beforePos]);
                            continue;

                        case NodeType.Row:
                        case NodeType.Cell:
                            NodeRevisionHandler rowCellHandler = new NodeRevisionHandler(this);
                            Node[] asposeNodes = (other.Select(x => x[i])).ToArray();
                            rowCellHandler.CompareNodes(source[i], asposeNodes, ref targetNode);
                            break;

                        case NodeType.Run:
                            Run run = targetNode as Run;
                            // Runs with text are skipped, and only empty runs go through
                            // RunChangeWriter, as in the array-based overload.
                            if (run.Text != String.Empty) continue;
                            RunChangeWriter runWriter = new RunChangeWriter(this);
                            targetNode = runWriter.AppendNodeWithChange(String.Empty, ChangeType.Copy, run);
                            break;

                        case NodeType.StructuredDocumentTag:
                            targetNode = Document.ImportNode(node, true, ImportFormatMode.UseDestinationStyles);
                            break;
                    }
                    // Composite nodes are appended here as shallow imports; their children arrive
                    // later in the same loop and find this node through nodesMap.
                    parent.AppendChild(targetNode);
                }
            }
        }

        /// <summary>
        /// Get printing author
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <returns></returns>
        private static string GetPrintingAuthor(RevisedWordDocument doc)
        {
            // Falls back in order: the author set on the wrapper, the document's last-saved-by
            // property, its author property, and finally the file name part of the original path.
            // For example, with the first two empty and the author property set, that value is
            // used.
            string author;
            if (!String.IsNullOrEmpty(doc.Author))
                author = doc.Author;
            else if (!String.IsNullOrEmpty(doc.Document.BuiltInDocumentProperties.LastSavedBy))
                author = doc.Document.BuiltInDocumentProperties.LastSavedBy;
            else if (!String.IsNullOrEmpty(doc.Document.BuiltInDocumentProperties.Author))
                author = doc.Document.BuiltInDocumentProperties.Author;
            else
                author = Path.GetFileName(doc.Document.OriginalFileName);

            return author;
        }

        /// <summary>
        /// Get printing time
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <returns></returns>
        private static DateTime GetPrintingTime(RevisedWordDocument doc)
        {
            // Uses the document's last-saved time when there is one, and otherwise the current UTC
            // time.
            if (doc == null)
                return DateTime.UtcNow;

            if (doc.Document != null)
                return doc.Document.BuiltInDocumentProperties.LastSavedTime;

            return DateTime.UtcNow;
        }

        /// <summary>
        /// Save result document to stream
        /// </summary>
        /// <param name="stream">Destination stream</param>
        public void Save(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            if (Document == null)
            {
                throw new Exception("Document was not build yet");
            }

            // The stream is rewound before writing, so it must support seeking; the output is
            // always DOCX.
            stream.Position = 0;
            Document.Save(stream, SaveFormat.Docx);
        }

        /// <summary>
        /// Save result document to given file
        /// </summary>
        /// <param name="fileName">File to save</param>
        public void Save(String fileName)
        {
            if (Document == null)
            {
                throw new Exception("Document was not build yet");
            }
            // Writes DOCX whatever extension the file name has.
            Document.Save(fileName, SaveFormat.Docx);
        }


        /// <summary>
        /// Adds three character styles for runs and three paragraph styles for paragraphs to the
        /// result, and stores each for the comparers. Insertions are underlined once, deletions
        /// struck through, and style changes underlined twice, each in its own color from
        /// DiffColors.
        /// </summary>
        private void PrepareStyles(DocumentBase document)
        {

            SetInsertStyleRun(document.Styles.Add(StyleType.Character, StyleNames.InsertedRunName));
            InsertStyleRun.Font.Color = DiffColors.InsertionColor;
            InsertStyleRun.Font.Underline = Underline.Single;

            SetInsertStyleParagraph(document.Styles.Add(StyleType.Paragraph, StyleNames.InsertedParaName));
            InsertStyleParagraph.Font.Color = DiffColors.InsertionColor;
            InsertStyleParagraph.Font.Underline = Underline.Single;

            SetDeleteStyleRun(document.Styles.Add(StyleType.Character, StyleNames.DeletedRunName));
            DeleteStyleRun.Font.Color = DiffColors.DeletedColor;
            DeleteStyleRun.Font.StrikeThrough = true;


            SetDeleteStyleParagraph(document.Styles.Add(StyleType.Paragraph, StyleNames.DeletedParaName));
            DeleteStyleParagraph.Font.Color = DiffColors.DeletedColor;
            DeleteStyleParagraph.Font.StrikeThrough = true;

            SetStyleChangedStyleRun(document.Styles.Add(StyleType.Character, StyleNames.StyleChangedRunName));
            StyleChangedStyleRun.Font.Color = DiffColors.StyleChangeColor;
            StyleChangedStyleRun.Font.Underline = Underline.Double;


            SetStyleChangedStyleParagraph(document.Styles.Add(StyleType.Paragraph, StyleNames.StyleChangedParaName));
            StyleChangedStyleParagraph.Font.Color = DiffColors.StyleChangeColor;
            StyleChangedStyleParagraph.Font.Underline = Underline.Double;
        }


        /// <summary>
        /// Copy source document to new stream to workaround "clone" issue of Aspose
        /// </summary>
        /// <param name="doc">Source document</param>
        private void ResetDocument(Document doc)
        {
            // The target is saved as DOCX into memory and reloaded, so the result is a separate
            // Document that shares no nodes with the input.
            MemoryStream stream = new MemoryStream();
            doc.Save(stream, SaveFormat.Docx);
            stream.Position = 0;
            SetDocument(new Document(stream));
            // All sections are removed, leaving the document-level styles, lists and settings of
            // the target while the merge supplies the body.
            Document.RemoveAllChildren();
        }
    }

}
