/*
 * Compares two XML documents in which selected elements each carry a text value that is split into
 * command segments, and reports which of those elements were kept, deleted or inserted. Each
 * constructor loads both inputs into ComparedDocument objects, which turn every selected element
 * into a ComparisonToken keyed by the hash of its text. RunComparison pairs tokens that Matches
 * accepts, labels the rest as inserted or deleted, and builds a marked XML copy of the source with
 * the inserted target elements appended. GetReportStream, GetXmlStream and GetChanges run the
 * comparison on first use and then read the shared result.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Groupdocs.Comparison.Common;
using Rectangle = Groupdocs.Comparison.Common.Rectangle;

internal sealed partial class DocumentComparer
{
    /// <summary>
    /// Both documents are built once in Initialize, and the comparison changes their tokens' kinds
    /// and hashes in place.
    /// </summary>
    private ComparedDocument sourceDocument;
    private ComparedDocument targetDocument;
    /// <summary>
    /// Set by BuildResultDocument and null until the comparison has run.
    /// </summary>
    private XDocument resultXml;
    /// <summary>
    /// Holds one token per paired hash, taken from the outer list in MatchTokens; a later pairing
    /// with the same hash adds to that token's match count instead of adding an entry.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, ComparedDocument.ComparisonToken> matches;

    /// <summary>
    /// Becomes true only after all three steps of RunComparison return; the public getters check it
    /// to run the comparison on first use.
    /// </summary>
    private bool compared;

    /// <summary>
    /// Checks both paths before opening either file: a null or empty path gives
    /// ArgumentNullException and a missing file gives IOException. Initialize reads both files
    /// fully into XML, so the streams can close when it returns.
    /// </summary>
    public DocumentComparer(string sourcePath, string targetPath)
    {
        if (string.IsNullOrEmpty(sourcePath))
        {
            throw new ArgumentNullException(StringTable.asf(1286930335));
        }

        if (string.IsNullOrEmpty(targetPath))
        {
            throw new ArgumentNullException(StringTable.asf(1286930308));
        }

        if (!File.Exists(sourcePath))
        {
            throw new IOException(string.Format(StringTable.asf(1286930417), sourcePath));
        }

        if (!File.Exists(targetPath))
        {
            throw new IOException(string.Format(StringTable.asf(1286930417), targetPath));
        }

        using (var sourceStream = File.OpenRead(sourcePath))
        using (var targetStream = File.OpenRead(targetPath))
        {
            Initialize(sourceStream, targetStream);
        }
    }

    /// <summary>
    /// The streams are not disposed here. Each must allow setting Position, because
    /// ComparedDocument rewinds it to 0 before loading.
    /// </summary>
    public DocumentComparer(Stream sourceStream, Stream targetStream)
    {
        if (sourceStream == null)
        {
            throw new ArgumentNullException(StringTable.asf(1286930408));
        }

        if (targetStream == null)
        {
            throw new ArgumentNullException(StringTable.asf(1286930389));
        }

        Initialize(sourceStream, targetStream);
    }

    /// <summary>
    /// Static, so a value set through SetTolerancePercent on one instance is seen by every
    /// instance.
    /// </summary>
    private static double tolerance = 0.0001;

    /// <summary>
    /// Walks the longer token list and pairs each token with the first still-unpaired token of the
    /// shorter list that it Matches. With equal counts the source is the outer list. Example:
    /// source A,B,B and target B,C: the first B pairs with the target B, and the second source B
    /// finds nothing left, so source A, the second B and target C stay Undefined until MarkChanges.
    /// </summary>
    private void MatchTokens()
    {
        var list = (sourceDocument.Tokens.Count >= targetDocument.Tokens.Count) ? sourceDocument.Tokens : targetDocument.Tokens;

        // ToList copies the list but not the tokens, so RemoveAt shrinks only the copy, while
        // SetKind and the Hash change reach the document's own tokens.
        var listToRemove = (sourceDocument.Tokens.Count < targetDocument.Tokens.Count)
                               ? sourceDocument.Tokens.ToList()
                               : targetDocument.Tokens.ToList();

        foreach (var element in list)
        {
            for (int i = 0; i < listToRemove.Count; i++)
            {
                if (element.Matches(listToRemove[i]))
                {
                    // The paired token takes the outer token's Hash, and both are marked
                    // unchanged. Key keeps the original hash, so element lookups still work.
                    listToRemove[i].Hash = element.Hash;
                    element.SetKind(ComparedDocument.ChangeKind.Unchanged);
                    listToRemove[i].SetKind(ComparedDocument.ChangeKind.Unchanged);

                    if (!matches.ContainsKey(element.Hash))
                    {
                        matches.Add(element.Hash, element);
                    }
                    else
                    {
                        var existing = matches[element.Hash];
                        existing.SetMatchCount(existing.GetMatchCount() + 1);
                    }

                    // Removing the token and breaking at once keeps the index valid and gives each
                    // outer token at most one pair.
                    listToRemove.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Must run after MatchTokens, which marks the paired tokens unchanged. Any unpaired token is
    /// marked inserted if it comes from the target, or deleted if it comes from the source.
    /// </summary>
    private void MarkChanges()
    {
        foreach (var token in targetDocument.Tokens)
        {
            token.SetKind(token.GetKind() == ComparedDocument.ChangeKind.Unchanged ? ComparedDocument.ChangeKind.Unchanged : ComparedDocument.ChangeKind.Inserted);
        }

        foreach (var token in sourceDocument.Tokens)
        {
            token.SetKind(token.GetKind() == ComparedDocument.ChangeKind.Unchanged ? ComparedDocument.ChangeKind.Unchanged : ComparedDocument.ChangeKind.Deleted);
        }
    }

    /// <summary>
    /// Marks the source elements first and only then copies the source XML, so the copy carries
    /// those marks. Inserted target elements are added to the copy, not to the source document.
    /// </summary>
    private void BuildResultDocument()
    {
        foreach (var d in sourceDocument.Tokens.Where(a => a.GetKind() != ComparedDocument.ChangeKind.Inserted))
        {
            // Tokens whose Key repeats share the element stored for the first of them, so
            // MarkElement's keep-first rule decides that element's mark.
            var node = sourceDocument.ElementsById[d.Key];
            if (node == null) continue;
            if (d.GetKind() == ComparedDocument.ChangeKind.Deleted)
            {
                node.SetAttributeValue(StringTable.asf(1286930370), StringTable.asf(1286930381));
                MarkElement(node, StringTable.asf(1286928443));
            }
            else
            {
                MarkElement(node, StringTable.asf(1286928421));
            }
        }

        // Reparsing the string gives a separate tree, so later additions leave
        // sourceDocument.SourceXml unchanged.
        resultXml = XDocument.Load(new StringReader(sourceDocument.SourceXml.ToString()));
        var nodes = resultXml.Descendants();
        // Inserted elements go under the first descendant with the expected local name, or under
        // the root when there is none.
        var insertionParent =
            nodes.FirstOrDefault(
                a =>
                a.Name.LocalName.Equals(StringTable.asf(1286928763))) ?? resultXml.Root;

        foreach (var d in targetDocument.Tokens.Where(a => a.GetKind() == ComparedDocument.ChangeKind.Inserted))
        {
            var node = targetDocument.ElementsById[d.Key];
            if (node == null) continue;
            node.SetAttributeValue(StringTable.asf(1286930370), StringTable.asf(1286928401));
            MarkElement(node, StringTable.asf(1286928414));
            if (insertionParent == null)
            {
                throw new Exception(StringTable.asf(1286928394));
            }

            // LINQ to XML copies an element that already has a parent when it is added, so the
            // target tree keeps its element, and the copy carries the attribute and mark set just
            // above.
            insertionParent.Add(node);
        }
    }

    /// <summary>
    /// Adds the mark attribute only when the element has none, so the first mark given to an
    /// element wins and later calls leave it unchanged.
    /// </summary>
    private static void MarkElement(XElement element, string value)
    {
        if (element.Attribute(StringTable.asf(1286928474)) != null)
        {
            return;
        }

        var attr = new XAttribute(StringTable.asf(1286928474), value);
        element.Add(attr);
    }

    /// <summary>
    /// Writes fixed header lines, then the result XML, then fixed footer lines. Disposing the
    /// writer flushes all of it into outputStream, which stays open.
    /// </summary>
    private MemoryStream BuildReport()
    {
        // The stream is returned with Position at its end, after the footer, so a reader must set
        // Position to 0 first.
        var outputStream = new MemoryStream();
        // UTF-8 without a byte order mark, with a 1024-character buffer.
        using (var writer = new StreamWriter(outputStream, new System.Text.UTF8Encoding(false), 1024, true))
        {
            writer.WriteLine(StringTable.asf(1286928462));
            writer.WriteLine(StringTable.asf(1286928544));
            writer.WriteLine(StringTable.asf(1286928527));
            writer.WriteLine(StringTable.asf(1286928593));

            this.resultXml.Save(writer);

            writer.WriteLine(StringTable.asf(1286928604));
            writer.WriteLine(StringTable.asf(1286928590));
        }

        return outputStream;
    }

    /// <summary>
    /// Accepts only a segment with command 'M' and at least two values, and throws otherwise. It
    /// builds the Rectangle from the first two values and a fixed 5 and 5, so values 10 and 20 give
    /// Rectangle(10, 20, 5, 5).
    /// </summary>
    private static Rectangle GetBoundingBox(ComparedDocument.PathSegment segment)
    {
        if (segment.GetValues().Count() < 2 || segment.GetCommand() != 'M')
        {
            throw new Exception(
                string.Format(
                    StringTable.asf(1286928696),
                    segment));
        }

        return new Rectangle(segment.GetValues()[0], segment.GetValues()[1], 5, 5);
    }

    /// <summary>
    /// Lists deleted source tokens first and then inserted target tokens, each boxed by its first
    /// segment. Every entry shares one page numbered 1 and sized from the source document.
    /// </summary>
    private ChangeInfo[] CollectChanges()
    {
        var changeInfoArray = new System.Collections.Generic.List<ChangeInfo>();
        var page = new Page(1, sourceDocument.GetPageWidth(), sourceDocument.GetPageHeight());
        foreach (var token in sourceDocument.Tokens.Where(a => a.GetKind() == ComparedDocument.ChangeKind.Deleted))
        {
            // A token whose first segment GetBoundingBox refuses is skipped silently, as is any
            // other exception, so the result can have fewer entries than there are changed tokens.
            try
            {
                if (CollectionHelpers.ListHasItems(token.Segments))
                {
                    changeInfoArray.Add(
                        new ChangeInfo
                            {
                                Type = ChangeType.Delete,
                                Page = page,
                                Box =
                                    GetBoundingBox(token.Segments[0])
                            });
                }
            }
            catch (Exception)
            {
            }
        }

        foreach (var token in targetDocument.Tokens.Where(a => a.GetKind() == ComparedDocument.ChangeKind.Inserted))
        {
            try
            {
                if (CollectionHelpers.ListHasItems(token.Segments))
                {
                    changeInfoArray.Add(
                        new ChangeInfo
                            {
                                Type = ChangeType.Insert,
                                Page = page,
                                Box =
                                    GetBoundingBox(token.Segments[0])
                            });
                }
            }
            catch (Exception)
            {
            }
        }

        return changeInfoArray.ToArray();
    }

    /// <summary>
    /// Tolerance is stored as a fraction: 0.0001 reads back as 0.01 percent, and
    /// SetTolerancePercent(5) stores 0.05.
    /// </summary>
    public double GetTolerancePercent()
    {
        return tolerance * 100;
    }

    public void SetTolerancePercent(double percent)
    {
        tolerance = percent / 100;
    }

    /// <summary>
    /// The steps must run in this order: MarkChanges reads the Unchanged kinds that MatchTokens
    /// sets, and BuildResultDocument reads the kinds that MarkChanges leaves.
    /// </summary>
    public void RunComparison()
    {
        // The steps change token kinds, hashes and XML elements in place, so a second call returns
        // here instead of running them again on the changed data.
        if (compared)
        {
            return;
        }

        this.MatchTokens();
        this.MarkChanges();
        this.BuildResultDocument();
        compared = true;
    }

    public MemoryStream GetReportStream()
    {
        if (!compared)
        {
            this.RunComparison();
        }

        return this.BuildReport();
    }

    public MemoryStream GetXmlStream()
    {
        if (!compared)
        {
            this.RunComparison();
        }

        // Position is left at the end of the written XML, so a reader must rewind it.
        var output = new MemoryStream();
        resultXml.Save(output);
        return output;
    }

    /// <summary>
    /// Loads both documents at once, so XML parse errors surface in the constructor. matches is
    /// created fresh for each instance.
    /// </summary>
    private void Initialize(Stream sourceStream, Stream targetStream)
    {
        matches = new System.Collections.Generic.Dictionary<int, ComparedDocument.ComparisonToken>();
        sourceDocument = new ComparedDocument(sourceStream);
        targetDocument = new ComparedDocument(targetStream);
    }

    public ChangeInfo[] GetChanges()
    {
        if (!compared)
        {
            this.RunComparison();
        }

        return this.CollectChanges();
    }

    internal sealed partial class ComparedDocument
    {
        /// <summary>
        /// Stays 0 when the root lacks the attribute or its value is not an integer, because the
        /// constructor swallows those errors.
        /// </summary>
        private readonly int pageWidth;
        private readonly int pageHeight;

        public readonly System.Collections.Generic.List<ComparisonToken> Tokens;

        public readonly XDocument SourceXml;

        /// <summary>
        /// Maps each token Key to the first element that produced it.
        /// </summary>
        public readonly System.Collections.Generic.Dictionary<int, XElement> ElementsById;

        /// <summary>
        /// Rewinds the stream, loads it as XML, then reads the page size from root attributes. A
        /// failure on the width also skips the height, because both sit in one try block.
        /// </summary>
        public ComparedDocument(Stream stream)
        {
            Tokens = new System.Collections.Generic.List<ComparisonToken>();
            ElementsById = new System.Collections.Generic.Dictionary<int, XElement>();
            stream.Position = 0;
            SourceXml = XDocument.Load(stream);
            try
            {
                if (SourceXml.Root != null)
                {
                    pageWidth = Convert.ToInt32(
                        SourceXml.Root.Attribute(StringTable.asf(1286930282)).Value);
                }

                if (SourceXml.Root != null)
                {
                    pageHeight = Convert.ToInt32(
                        SourceXml.Root.Attribute(StringTable.asf(1286930262)).Value);
                }
            }
            catch
            {
            }

            int duplicateCount = 0;
            // Selects descendants by one name and then also by local name, and turns each one's
            // attribute value into a token in document order. An element without that attribute
            // throws.
            foreach (var element in
                SourceXml.Descendants(StringTable.asf(1286930241)).Where(
                    e => e.Name.LocalName.Equals(StringTable.asf(1286930274))))
            {
                string value = element.Attribute(StringTable.asf(1286930346)).Value;
                var item = new ComparisonToken(value);
                Tokens.Add(item);
                // A repeated Key keeps the first element in ElementsById and only raises
                // duplicateCount, while the token itself is still added to Tokens.
                if (!ElementsById.ContainsKey(item.Key))
                {
                    ElementsById.Add(item.Key, element);
                }
                else
                {
                    duplicateCount++;
                }
            }
        }

        internal sealed partial class PathSegment
        {
            private char command;

            private float[] values;

            /// <summary>
            /// Stores through the setters, so any rule in SetCommand or SetValues applies here too.
            /// </summary>
            public PathSegment(char segmentCommand, params float[] segmentValues)
            {
                this.SetCommand(segmentCommand);
                this.SetValues(segmentValues);
            }

            internal sealed class CultureHolder
            {
                public System.Globalization.CultureInfo Culture;

                public CultureHolder()
                {
                }
            }
        }

        internal sealed partial class ComparisonToken
        {
            public string Text;
            public int Hash;
            public readonly int Key;
            public System.Collections.Generic.List<PathSegment> Segments;
            private int matchCount;
            private ChangeKind kind;

            /// <summary>
            /// Splits the text with a fixed pattern, drops empty pieces and parses each piece with
            /// PathSegment.Parse, keeping their order.
            /// </summary>
            public ComparisonToken(string text)
            {
                Text = text;
                Segments = new System.Collections.Generic.List<PathSegment>();
                foreach (var segment in
                    Regex.Split(text, StringTable.asf(1286930187)).Where(
                        a1 => !string.IsNullOrEmpty(a1)).Select(PathSegment.Parse))
                {
                    Segments.Add(segment);
                }

                // In .NET Core, string.GetHashCode can differ between processes, so hashes only
                // compare tokens made in the same run. Equal texts give equal hashes, and
                // different texts can collide.
                Hash = text.GetHashCode();
                // Key keeps this first hash even after MatchTokens overwrites Hash.
                Key = Hash;
                this.SetMatchCount(0);
                // Stays Undefined until MatchTokens or MarkChanges sets a final kind.
                this.SetKind(ChangeKind.Undefined);
            }
        }
    }
}
