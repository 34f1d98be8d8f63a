/*
 * Compares page 1 of two PDF documents and builds an annotated copy of the target. Both pages and
 * their forms go through ExtractContents, which splits them into text blocks (BT…ET runs) and
 * other content. The text blocks are broken into lines, words and single characters, and
 * ElementComparer aligns the two character sequences. GetIntersectedOperators merges the aligned
 * pair into one ordered list of deleted, inserted and common elements. From that list,
 * ApplyInsertToOperators recolours inserted text inside the target blocks and
 * ApplyDeleteToOperators adds red markers, after which the target blocks are written back into the
 * output page and its forms. ApplyTotalNumbers then adds a summary page and replaces Document,
 * which stays null until CompareDocuments has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Pdf;
using Aspose.Pdf.Facades;
using Aspose.Pdf.InteractiveFeatures.Annotations;

namespace Groupdocs.Comparison.Diffs.AsposeDiff
{
    public partial class AsposePdfDiff
    {
        #region Global variables
        private bool _styleChangesDetectionEnabled = false;
        /// <summary>
        /// Document
        /// </summary>
        private Aspose.Pdf.Document _document = null;

        /// <summary>
        /// DiffStat
        /// </summary>
        private DiffStat _stat = null;
        #endregion Global variables  

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AsposePdfDiff()
        {
            // Stat is created once per instance and never reset, so its counters add up across
            // repeated CompareDocuments calls on the same object.
            this.SetStat(new DiffStat());
        }
        #endregion Constructors

        #region Properties
        public bool StyleChangesDetectionEnabled
        {
            get
            {
                return this._styleChangesDetectionEnabled;
            }

            set
            {
                this._styleChangesDetectionEnabled = value;
            }
        }

        /// <summary>
        /// Resulting document
        /// </summary>
        public Aspose.Pdf.Document Document
        {
            get
            {
                return _document;
            }
        }

        /// <summary>
        /// SetDocument is the only writer of _document. CompareDocuments stores the parsed target
        /// copy here, and ApplyTotalNumbers later replaces it with the document that carries the
        /// summary page.
        /// </summary>
        private void SetDocument(Aspose.Pdf.Document value)
        {
            _document = value;
        }

        /// <summary>
        /// Stat
        /// </summary>
        public DiffStat Stat
        {
            get
            {
                return _stat;
            }
        }

        private void SetStat(DiffStat value)
        {
            _stat = value;
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Saves the resulting document to a stream
        /// </summary>
        /// <param name="stream"></param>
        public void Save(Stream stream)
        {
            //parameters checking
            if (stream == null) throw new ArgumentNullException("stream");
            // Document stays null until CompareDocuments has run, so saving a fresh instance
            // throws here.
            if (this.Document == null) throw new Exception("Document is null");
            
            // Rewinding requires a seekable stream, and the PDF is written from the start of the
            // stream rather than from its current position.
            stream.Position = 0;
            //save to stream
            this.Document.Save(stream, Aspose.Pdf.SaveFormat.Pdf);
        }

        /// <summary>
        /// Saves the resulting document to a file
        /// </summary>
        /// <param name="fileName"></param>
        public void Save(string fileName)
        {
            if (this.Document == null) throw new Exception("Document is null");
            this.Document.Save(fileName, Aspose.Pdf.SaveFormat.Pdf);
        }

        /// <summary>
        /// Compares the first page of the source and the target documents
        /// </summary>
        /// <param name="sourceStream"></param>
        /// <param name="targetStream"></param>
        public void CompareDocuments(Stream sourceStream, Stream targetStream)
        {
            Aspose.Pdf.Document sourceDocument = new Aspose.Pdf.Document(sourceStream);
            Aspose.Pdf.Document targetDocument = new Aspose.Pdf.Document(targetStream);
            // These totals sum the values returned by the two Apply methods and end up on the
            // summary page, with deleted passed first as sourceChanged.
            int inserted = 0;
            int deleted = 0;

            // targetStream must be seekable. It is parsed twice so that the output document is a
            // separate object from targetDocument, whose form contents are cleared below. Both streams
            // are first read from their current position.
            targetStream.Position = 0;
            this.SetDocument(new Aspose.Pdf.Document(targetStream));
            // With count fixed at 1, only page 1 is compared (Aspose page collections are
            // 1-based), and any later pages of the output keep their original content.
            int count = 1;
            for (int i = 1; i <= count; i++)
            {
                PageState pageState = new PageState();
                pageState.OutputPage = Document.Pages[i];
                // If the source has no page 1, the output page keeps the target content untouched
                // and no counts are added.
                if (i <= sourceDocument.Pages.Count)
                {
                    // The output page is emptied here and refilled at the end of this branch from
                    // the target blocks, including the colour operators added for insertions.
                    pageState.OutputPage.Contents.Clear();
                    Aspose.Pdf.Page pageSource = sourceDocument.Pages[i];
                    Aspose.Pdf.Page pageTarget = targetDocument.Pages[i];
                    List<Aspose.Pdf.Operator> operatorsSource = pageSource.Contents.Cast<Aspose.Pdf.Operator>().ToList();
                    List<Aspose.Pdf.Operator> operatorsTarget = pageTarget.Contents.Cast<Aspose.Pdf.Operator>().ToList();
                    // ExtractContents puts the operators into new block lists, so later edits to
                    // those lists change neither parsed document.
                    List<ContentBlock> sourceBlocks = this.ExtractContents(operatorsSource);
                    List<ContentBlock> targetBlocks = this.ExtractContents(operatorsTarget);

                    List<PageInfo> xFormsSource = new List<PageInfo>();

                    // Form blocks are appended after the page blocks, so both block lists hold
                    // page content first and then each form in collection order;
                    // ApplyDeleteToOperators matches source and target blocks by this position.
                    for (int a = 1; a <= pageSource.Resources.Forms.Count; a++)
                    {
                        XForm xForm = pageSource.Resources.Forms[a];
                        var form = new PageInfo();
                        form.SetCropBox(xForm.Rectangle);
                        form.SetMediaBox(xForm.BBox);
                        form.SetTitle(xForm.Name);
                        form.SetTransform(xForm.Matrix);
                        List<ContentBlock> correctSourceList = this.ExtractContents(xForm.Contents.Cast<Aspose.Pdf.Operator>().ToList());
                        foreach (var item in correctSourceList)
                        {
                            // The form id ties each block to its form. Blocks from the page's own
                            // content keep Guid.Empty, and IsPageBlock uses that to send them
                            // back to the page.
                            item.SetFormId(form.GetId());
                        }
                        sourceBlocks.AddRange(correctSourceList);
                        xFormsSource.Add(form);
                        xForm.Contents.Clear();
                    }

                    List<PageInfo> xFormsTarget = new List<PageInfo>();
                    for (int b = 1; b <= pageTarget.Resources.Forms.Count; b++)
                    {
                        XForm xForm = pageTarget.Resources.Forms[b];
                        var form = new PageInfo();
                        form.SetCropBox(xForm.Rectangle);
                        form.SetMediaBox(xForm.BBox);
                        form.SetTitle(xForm.Name);
                        form.SetTransform(xForm.Matrix);
                        List<ContentBlock> correctTargetList = this.ExtractContents(xForm.Contents.Cast<Aspose.Pdf.Operator>().ToList());
                        foreach (var item in correctTargetList)
                        {
                            item.SetFormId(form.GetId());
                        }
                        targetBlocks.AddRange(correctTargetList);
                        xFormsTarget.Add(form);
                        xForm.Contents.Clear();
                    }

                    // Only OperatorContainer blocks, the BT…ET runs from ExtractContents,
                    // contribute lines, in block order, so page text comes before form text.
                    List<OperatorBlock> sourceLines = sourceBlocks.Where(c => IsTextContainer(c)).Select(c => GetContainerLines(c)).SelectMany(c => GetLineSequence(c)).ToList();
                    List<OperatorBlock> targetLines = targetBlocks.Where(c => IsTargetTextContainer(c)).Select(c => GetTargetContainerLines(c)).SelectMany(c => GetTargetLineSequence(c)).ToList();
                    // Example: a line named "ab cd" gives the words "ab" and "cd", and these give
                    // the four elements a, b, c and d.
                    List<NamedItem> sourceWords = sourceLines.SelectMany(c => GetSourceWords(c)).ToList();
                    List<NamedItem> targetWords = targetLines.SelectMany(c => GetTargetWords(c)).ToList();
                    List<ElementSettings> sourceElements = sourceWords.SelectMany(c => GetSourceElements(c)).ToList();
                    List<ElementSettings> targetElements = targetWords.SelectMany(c => GetTargetElements(c)).ToList();

                    // arrs[0] and arrs[1] become the source-deleted and target-inserted sequences
                    // that GetIntersectedOperators reads in pairs by index.
                    List<ElementSettings>[] arrs = ElementComparer.Compare<ElementSettings>(sourceElements, targetElements);
                    List<ElementSettings> intersectedOperators = GetIntersectedOperators(arrs[0], arrs[1]);

                    // Insertions run first and add q, rg and Q operators to the target block lists
                    // that are written back below; the deletion pass reads only the first cm or Tm
                    // of a target block, which those added operators do not change.
                    inserted += ApplyInsertToOperators(pageState.OutputPage, targetBlocks, targetLines, intersectedOperators);
                    deleted += ApplyDeleteToOperators(pageState.OutputPage, sourceBlocks, targetBlocks, sourceLines, targetLines, intersectedOperators);

                    FormIndexState formState = new FormIndexState();
                    formState.OwnerPage = pageState;
                    // Each form of the output page is rebuilt: its content is cleared and refilled
                    // only when a target form matches, so an unmatched form stays empty.
                    for (formState.FormIndex = 1; formState.FormIndex <= pageState.OutputPage.Resources.Forms.Count; formState.FormIndex++) 
                    {
                        FormHighlightState highlightState = new FormHighlightState();
                        highlightState.FormState = formState;
                        highlightState.PageContext = pageState;

                        XForm xForm = pageState.OutputPage.Resources.Forms[formState.FormIndex];
                        xForm.Contents.Clear();
                        // The lambdas read formState.FormIndex when they run; FirstOrDefault and
                        // ToList evaluate at once, so they see the current loop index.
                        highlightState.MatchedForm = xFormsTarget.FirstOrDefault(f => formState.MatchesForm(f));
                        if (null != highlightState.MatchedForm)
                        {
                            xForm.Contents.Add(targetBlocks.Where(c => highlightState.BelongsToForm(c)).SelectMany(c => GetFormOperators(c)).ToList());
                        }
                    }
                    // Source blocks are never written out, so the output shows target content only
                    // and deletions appear solely as annotations.
                    pageState.OutputPage.Contents.Add(targetBlocks.Where(c => IsPageBlock(c)).SelectMany(c => GetPageOperators(c)).ToList());
                }
            }
            // Deletions go to the red source line of the summary and insertions to the green
            // target line.
            this.ApplyTotalNumbers(deleted, inserted);
        }

        private List<ElementSettings> GetIntersectedOperators(List<ElementSettings> sourceDeleted, List<ElementSettings> targetInserted)
        {
            // Both lists are read at the same index, so sourceDeleted must hold at least as many
            // entries as targetInserted. A null on one side marks a deletion or an insertion. Two
            // non-null entries are an intersection. Two nulls are counted as matched and add
            // nothing.
            int countOperators = targetInserted.Count;
            var intersectedOperators = new List<ElementSettings>();
            // Example: sourceDeleted [a, null, c] with targetInserted [null, b, c2] gives
            // TotalCompositeNodes 3, NotMatched 2 and Matched 1, and, if the labels pass, the list
            // a (deleted), b (inserted), c2 (intersected). That pair order is kept, and
            // ApplyDeleteToOperators relies on it to find what follows a deletion.
            for (int i = 0; i < countOperators; i++)
            {
                var sourceDeletedOperator = sourceDeleted[i];
                var targetInsertedOperator = targetInserted[i];
                this.Stat.TotalCompositeNodes++;
                if (sourceDeletedOperator != null && targetInsertedOperator == null || sourceDeletedOperator == null && targetInsertedOperator != null)
                    this.Stat.NotMatchedCompositeNodes++;
                else
                    this.Stat.MatchedCompositeNodes++;
                // Deletions are dropped when the label starts with Constants.NoTextName or is
                // whitespace. Insertions are dropped only for the prefix. An id already in the
                // result is never added again, so the first kind seen for an id wins.
                if (sourceDeletedOperator != null && targetInsertedOperator == null)
                {
                    //deletion
                    if (!sourceDeletedOperator.GetLabel().StartsWith(Constants.NoTextName) && !string.IsNullOrWhiteSpace(sourceDeletedOperator.GetLabel()))
                        if (!intersectedOperators.Any(c => c.GetId() == sourceDeletedOperator.GetId()))
                            intersectedOperators.Add(CopyElement(sourceDeletedOperator, Constants.OperationDeleted));
                }
                else if (sourceDeletedOperator == null && targetInsertedOperator != null)
                {
                    //inserted
                    if (!targetInsertedOperator.GetLabel().StartsWith(Constants.NoTextName))
                        if (!intersectedOperators.Any(c => c.GetId() == targetInsertedOperator.GetId()))
                            intersectedOperators.Add(CopyElement(targetInsertedOperator, Constants.OperationInserted));
                }
                else if (targetInsertedOperator != null)
                {
                    //intersection
                    if (!intersectedOperators.Any(c => c.GetId() == targetInsertedOperator.GetId()))
                        intersectedOperators.Add(CopyElement(targetInsertedOperator, Constants.OperationIntersected));
                }
            }
            return intersectedOperators;
        }

        /// <summary>
        /// A new object is returned, so setting the kind leaves the comparer's elements unchanged;
        /// only separator, id, label and kind are set on it.
        /// </summary>
        private static ElementSettings CopyElement(ElementSettings element, ElementSettings.DiffKind kind)
        {
            ElementSettings copy = new ElementSettings();
            copy.SetSeparator(element.GetSeparator());
            copy.SetId(element.GetId());
            copy.SetKind(kind);
            copy.SetLabel(element.GetLabel());
            return copy;
        }

        private static int ApplyDeleteToOperators(Aspose.Pdf.Page page, List<ContentBlock> sourceBlocks, List<ContentBlock> targetBlocks,
            List<OperatorBlock> sourceLines, List<OperatorBlock> targetLines, List<ElementSettings> intersectedOperators)
        {
            // Deleted elements are handled in list order; lastIndexOperator holds the source line
            // index of the last one handled and is -1 before the first.
            var onlyDeletedOperators = intersectedOperators.Where(c => IsDeleted(c)).ToList();
            int lastIndexOperator = -1;
            List<HighlightAnnotation> highlights = new List<HighlightAnnotation>();
            foreach (var element in onlyDeletedOperators)
            {
                int indexOperatorsSource = sourceLines.FindIndex(c => c.GetId() == element.GetId());
                if (indexOperatorsSource < 0) continue;
                OperatorBlock sourceDeletedOperator = sourceLines[indexOperatorsSource];

                //merge highlights
                bool contentBetweenEmpty = false;
                if (lastIndexOperator > -1)
                {
                    contentBetweenEmpty = !sourceLines.Skip(lastIndexOperator + 1).Take(indexOperatorsSource - lastIndexOperator - 1).Any(c => IsOperatorNotBeginningWithBT(c));
                }
                if (contentBetweenEmpty)
                {
                    // The note to extend is the latest one whose Contents ends with the previous
                    // line's name; if none matches, a separate highlight is created below.
                    var prevTextHighlightAnnotation = highlights.LastOrDefault(c => c.Contents.EndsWith(sourceLines[lastIndexOperator].GetName()));
                    if (null != prevTextHighlightAnnotation)
                    {
                        prevTextHighlightAnnotation.Contents = prevTextHighlightAnnotation.Contents + Constants.ChangingString + sourceDeletedOperator.GetName();
                        lastIndexOperator = indexOperatorsSource;
                        continue;
                    }
                }

                //the position of the highlight is taken from the next element that was not deleted
                int indexElement = intersectedOperators.FindIndex(c => c.GetId() == element.GetId());
                // The search starts at the deleted element itself, which IsNotDeleted rejects, so
                // it finds the first inserted or common element after it. A deletion with nothing
                // after it gets no highlight and is not counted.
                ElementSettings nextElement = intersectedOperators.Skip(indexElement).FirstOrDefault(c => IsNotDeleted(c));
                if (nextElement == null) continue;

                int indexOperatorsTarget = targetLines.FindIndex(c => c.GetId() == nextElement.GetId());
                // The target block is the first block of the same runtime type at or after the
                // source block's index, which depends on both lists sharing the page-then-form
                // layout.
                int blockIndex = sourceBlocks.FindIndex(c => c.GetId() == sourceDeletedOperator.GetParentId());
                if (blockIndex < 0) continue;

                ContentBlock targetBlock = targetBlocks.Skip(blockIndex).FirstOrDefault(c => c != null && c.GetType() == sourceBlocks[blockIndex].GetType());
                if (targetBlock == null) continue;

                // The block's first cm and Tm give the starting point, and a block with neither is
                // skipped.
                Aspose.Pdf.DOM.Matrix transMatrix = GetTransformMatrix(targetBlock.GetOperators(), null);
                if (transMatrix == null) continue;

                double x = transMatrix.E;
                double y = transMatrix.F;
                // countLines covers target lines from 0 up to the next element's line, or one
                // fewer when that line is the last. With 5 lines, index 2 gives 3 and index 4
                // gives 4; an index of -1 gives 0 and leaves the block origin.
                int countLines = indexOperatorsTarget + 1 < targetLines.Count ? indexOperatorsTarget + 1 : indexOperatorsTarget;
                // The walk covers targetLines from the start, not only this block. A line with a
                // matrix operator resets x and y to its translation, and each line then moves the
                // point by width times A and height times D. For example, with E=100, F=700 and
                // A=D=1, a line of width 50 and height 0 moves x to 150.
                for (int m = 0; m < countLines; m++)
                {
                    if (targetLines[m] == null) continue;
                    List<Aspose.Pdf.Operator> lineOperators = targetLines[m].GetOperators();
                    if (lineOperators.Any(c => IsMatrixOperator(c)))
                    {
                        transMatrix = GetTransformMatrix(lineOperators, transMatrix);
                        if (transMatrix == null) continue;
                        x = transMatrix.E;
                        y = transMatrix.F;
                    }
                    if (transMatrix != null)
                    {
                        x += targetLines[m].GetWidth() * transMatrix.A;
                        y += targetLines[m].GetHeight() * transMatrix.D;
                    }
                }

                // The marker is a fixed 5 by 10 rectangle anchored at the computed point.
                HighlightAnnotation highlight = new HighlightAnnotation(page, new Aspose.Pdf.Rectangle(x, y, x + 5, y + 10));
                highlight.Color = Aspose.Pdf.Color.Red;
                highlight.Title = StringTable.GetString(1286926512);
                highlight.Subject = StringTable.GetString(1286926512);
                highlight.Contents = sourceDeletedOperator.GetName();
                highlights.Add(highlight);
                lastIndexOperator = indexOperatorsSource;
            }
            foreach (var it in highlights)
            {
                page.Annotations.Add(it);
            }
            // Merged deletions share one highlight, so this returns the number of notes, not the
            // number of deleted elements.
            return highlights.Count;
        }

        private static int ApplyInsertToOperators(Aspose.Pdf.Page page, List<ContentBlock> targetBlocks, List<OperatorBlock> targetLines,
            List<ElementSettings> intersectedOperators)
        {
            var onlyInsertedOperators = intersectedOperators.Where(c => IsInserted(c)).ToList();
            int lastIndexOperator = -1;
            List<HighlightAnnotation> highlights = new List<HighlightAnnotation>();
            foreach (var element in onlyInsertedOperators)
            {
                int indexOperatorsTarget = targetLines.FindIndex(c => c.GetId() == element.GetId());
                if (indexOperatorsTarget < 0) continue;
                OperatorBlock targetInsertedOperator = targetLines[indexOperatorsTarget];

                ContentBlock block = targetBlocks.FirstOrDefault(c => c.GetId() == targetInsertedOperator.GetParentId());
                if (block == null) continue;

                // An inserted line without a show-text operator gets no colour and no note, but it
                // still counts in the returned total.
                Aspose.Pdf.Operator showText = targetInsertedOperator.GetOperators().FirstOrDefault(c => IsShowText(c));
                if (showText == null) continue;

                //add tag
                int indexSource = block.GetOperators().FindIndex(c => c.ToString() == showText.ToString());
                // Example: block [BT, Tf, Tj, ET] with Tj at 2 becomes [BT, Tf, q, rg, Tj, Q, ET].
                // The q goes in at 2, rg at 3 moves Tj to 4, and Q at 5 closes right after it, so
                // only that text takes InsertionColor.
                block.GetOperators().Insert(indexSource, new Aspose.Pdf.Operator.GSave());
                block.GetOperators().Insert(indexSource + 1, new Aspose.Pdf.Operator.SetRGBColor(DiffColors.InsertionColor));
                block.GetOperators().Insert(indexSource + 3, new Aspose.Pdf.Operator.GRestore());

                //merge highlights
                bool contentBetweenEmpty = false;
                if (lastIndexOperator > -1)
                {
                    contentBetweenEmpty = !targetLines.Skip(lastIndexOperator + 1).Take(indexOperatorsTarget - lastIndexOperator - 1).Any(c => IsOperatorNotBeginningWithBT(c));
                }
                if (contentBetweenEmpty)
                {
                    var prevTextHighlightAnnotation = highlights.LastOrDefault(c => c.Contents.EndsWith(targetLines[lastIndexOperator].GetName()));
                    if (null != prevTextHighlightAnnotation)
                    {
                        prevTextHighlightAnnotation.Contents = prevTextHighlightAnnotation.Contents + Constants.ChangingString + targetInsertedOperator.GetName();
                        lastIndexOperator = indexOperatorsTarget;
                        continue;
                    }
                }

                // Unlike the deletion pass, the start point comes from the block that holds the
                // inserted line itself.
                Aspose.Pdf.DOM.Matrix transMatrix = GetTransformMatrix(block.GetOperators(), null);
                if (transMatrix == null) continue;

                double x = transMatrix.E;
                double y = transMatrix.F;
                int countLines = indexOperatorsTarget + 1 < targetLines.Count ? indexOperatorsTarget + 1 : indexOperatorsTarget;
                for (int l = 0; l < countLines; l++)
                {
                    List<Aspose.Pdf.Operator> lineOperators = targetLines[l].GetOperators();
                    if (lineOperators.Any(c => IsMatrixOperator(c)))
                    {
                        transMatrix = GetTransformMatrix(lineOperators, transMatrix);
                        if (transMatrix == null) continue;
                        x = transMatrix.E;
                        y = transMatrix.F;
                    }
                    if (transMatrix != null)
                    {
                        x += targetLines[l].GetWidth() * transMatrix.A;
                        y += targetLines[l].GetHeight() * transMatrix.D;
                    }
                }

                // The note has a zero-size rectangle and the NoView flag, so it carries the
                // inserted text in Contents without being drawn; the visible sign is the colour
                // set above.
                HighlightAnnotation highlight = new HighlightAnnotation(page, new Aspose.Pdf.Rectangle(x, y, x, y));
                highlight.Color = Aspose.Pdf.Color.RoyalBlue;
                highlight.Title = AttributeText.GroupDocs;
                highlight.Subject = AttributeText.GroupDocs;
                highlight.Flags = AnnotationFlags.NoView;
                highlight.Contents = highlight.Contents + Constants.ChangingString + targetInsertedOperator.GetName();
                highlights.Add(highlight);
                lastIndexOperator = indexOperatorsTarget;
            }
            foreach (var item in highlights)
            {
                page.Annotations.Add(item);
            }
            // Unlike ApplyDeleteToOperators, this returns the number of inserted elements,
            // including those merged into an earlier note or skipped for lack of a line, block or
            // text operator.
            return onlyInsertedOperators.Count;
        }

        /// <summary>
        /// Takes the text position from the matrix operators of the list
        /// </summary>
        /// <param name="operators"></param>
        /// <param name="current">matrix kept when the list has no matrix operator</param>
        /// <returns></returns>
        private static Aspose.Pdf.DOM.Matrix GetTransformMatrix(List<Aspose.Pdf.Operator> operators, Aspose.Pdf.DOM.Matrix current)
        {
            // Only the first ConcatenateMatrix and the first SetTextMatrix in the list are used.
            var concatenateMatrix = operators.FirstOrDefault(c => IsConcatenateMatrix(c)) as Aspose.Pdf.Operator.ConcatenateMatrix;
            var setTextMatrix = operators.FirstOrDefault(c => IsSetTextMatrix(c)) as Aspose.Pdf.Operator.SetTextMatrix;
            Aspose.Pdf.DOM.Matrix transMatrix = current;
            if (null != concatenateMatrix)
                transMatrix = concatenateMatrix.Matrix;
            if (null != setTextMatrix)
                transMatrix = null != concatenateMatrix ? setTextMatrix.Matrix.Multiply(concatenateMatrix.Matrix) : setTextMatrix.Matrix;
            return transMatrix;
        }

        /// <summary>
        /// Appends a page with the numbers of changes to the document
        /// </summary>
        /// <param name="sourceChanged"></param>
        /// <param name="targetChanged"></param>
        private void ApplyTotalNumbers(int sourceChanged, int targetChanged)
        {
            // The summary page is built with the generator API and later merged into the compared
            // document.
            Aspose.Pdf.Generator.Pdf pdf = new Aspose.Pdf.Generator.Pdf();

            pdf.PageSetup.Margin.Left = 50;
            pdf.PageSetup.Margin.Right = 50;

            if (this.Document.Pages.Count > 0)
            {
                double pageWidth = 0;
                double pageHeight = 0;
                // Page size follows page 1 of the output, with width and height swapped for 90 or
                // 270 degree rotation, so a rotated 842 by 595 media box gives a 595 by 842 page.
                if (Document.Pages[1].Rotate == Rotation.on90 || Document.Pages[1].Rotate == Rotation.on270)
                {
                    pageWidth = Document.Pages[1].MediaBox.Height;
                    pageHeight = Document.Pages[1].MediaBox.Width;
                }
                else
                {
                    pageWidth = Document.Pages[1].MediaBox.Width;
                    pageHeight = Document.Pages[1].MediaBox.Height;
                }
                // Each side is raised to at least 595 wide and 842 high; for example, a 612 by 792
                // page becomes 612 by 842.
                if (pageHeight < 842) pageHeight = 842;
                if (pageWidth < 595) pageWidth = 595;
                pdf.PageSetup.PageWidth = (float)pageWidth;
                pdf.PageSetup.PageHeight = (float)pageHeight;
            }
            pdf.Sections.Add();
            Aspose.Pdf.Generator.Section section = pdf.Sections[0];
            Aspose.Pdf.Generator.Text text = new Aspose.Pdf.Generator.Text(AttributeText.Differences);
            text.TextInfo.Alignment = Aspose.Pdf.Generator.AlignmentType.Center;
            text.TextInfo.FontSize = 26;
            text.Margin.Bottom = 80;
            section.Paragraphs.Add(text);

            Aspose.Pdf.Generator.Text sourceChangesText = new Aspose.Pdf.Generator.Text(string.Format(AttributeText.SourceChangesFormat, sourceChanged));
            sourceChangesText.TextInfo.Color = new Aspose.Pdf.Generator.Color(AttributeText.ColorRed);
            section.Paragraphs.Add(sourceChangesText);

            Aspose.Pdf.Generator.Text targetChangesText = new Aspose.Pdf.Generator.Text(string.Format(AttributeText.TargetChangesFormat, targetChanged));
            targetChangesText.TextInfo.Color = new Aspose.Pdf.Generator.Color(AttributeText.ColorGreen);
            section.Paragraphs.Add(targetChangesText);

            MemoryStream documentStream = new System.IO.MemoryStream();
            MemoryStream summaryStream = new System.IO.MemoryStream();
            MemoryStream resultStream = new System.IO.MemoryStream();
            // Both documents are saved to memory so that PdfFileEditor can merge them into
            // resultStream.
            Document.Save(documentStream);
            pdf.Save(summaryStream);
            PdfFileEditor fileEditor = new PdfFileEditor();
            // Page 1 of the summary is inserted at position Document.Pages.Count of the saved
            // document.
            fileEditor.Insert(documentStream, Document.Pages.Count, summaryStream, 1, 1, resultStream);
            // The document is replaced here. Annotations added earlier carry over through the save
            // into documentStream.
            this.SetDocument(new Aspose.Pdf.Document(resultStream));
        }

        private static bool IsTextContainer(ContentBlock block)
        {
            return block is OperatorContainer;
        }

        private static List<OperatorBlock> GetContainerLines(ContentBlock block)
        {
            // The cast needs an OperatorContainer, which the preceding IsTextContainer filter in
            // CompareDocuments guarantees.
            return GetLines((OperatorContainer)block);
        }

        private static IEnumerable<OperatorBlock> GetLineSequence(List<OperatorBlock> lines)
        {
            return lines;
        }

        private static bool IsTargetTextContainer(ContentBlock block)
        {
            return block is OperatorContainer;
        }

        private static List<OperatorBlock> GetTargetContainerLines(ContentBlock block)
        {
            return GetLines((OperatorContainer)block);
        }

        private static IEnumerable<OperatorBlock> GetTargetLineSequence(List<OperatorBlock> lines)
        {
            return lines;
        }

        private static IEnumerable<NamedItem> GetSourceWords(OperatorBlock line)
        {
            SourceLineSplitter splitter = new SourceLineSplitter();
            splitter.Block = line;
            // Split(' ') yields empty words for repeated spaces, and these produce no elements.
            // The sequence is lazy and is materialised by ToList in CompareDocuments.
            return splitter.Block.GetName().Split(' ').Select(word => splitter.CreateWord(word));
        }

        private static IEnumerable<NamedItem> GetTargetWords(OperatorBlock line)
        {
            TargetLineSplitter splitter = new TargetLineSplitter();
            splitter.Block = line;
            return splitter.Block.GetName().Split(' ').Select(word => splitter.CreateWord(word));
        }

        private static IEnumerable<ElementSettings> GetSourceElements(NamedItem word)
        {
            SourceWordSplitter splitter = new SourceWordSplitter();
            splitter.Word = word;
            // One element per character makes the comparison work at character level, so the word
            // "ab" gives two elements.
            return splitter.Word.GetName().ToArray().Select(symbol => splitter.CreateElement(symbol));
        }

        private static IEnumerable<ElementSettings> GetTargetElements(NamedItem word)
        {
            TargetWordSplitter splitter = new TargetWordSplitter();
            splitter.Word = word;
            return splitter.Word.GetName().ToArray().Select(symbol => splitter.CreateElement(symbol));
        }

        private static IEnumerable<Aspose.Pdf.Operator> GetFormOperators(ContentBlock block)
        {
            return block.GetOperators();
        }

        private static bool IsPageBlock(ContentBlock block)
        {
            return block.GetFormId() == Guid.Empty;
        }

        private static IEnumerable<Aspose.Pdf.Operator> GetPageOperators(ContentBlock block)
        {
            return block.GetOperators();
        }

        private static bool IsInserted(ElementSettings element)
        {
            return element.GetKind() == Constants.OperationInserted;
        }

        private static bool IsDeleted(ElementSettings element)
        {
            return element.GetKind() == Constants.OperationDeleted;
        }

        private static bool IsNotDeleted(ElementSettings element)
        {
            // Inserted and intersected elements both count as not deleted.
            return !(element.GetKind() == Constants.OperationDeleted);
        }

        private static bool IsShowText(Aspose.Pdf.Operator op)
        {
            // Both plain and positioned show-text operators count as text.
            return op is Aspose.Pdf.Operator.ShowText || op is Aspose.Pdf.Operator.SetGlyphsPositionShowText;
        }

        private static bool IsConcatenateMatrix(Aspose.Pdf.Operator op)
        {
            return op is Aspose.Pdf.Operator.ConcatenateMatrix;
        }

        private static bool IsSetTextMatrix(Aspose.Pdf.Operator op)
        {
            return op is Aspose.Pdf.Operator.SetTextMatrix;
        }

        private static bool IsMatrixOperator(Aspose.Pdf.Operator op)
        {
            // The Apply methods use this to decide whether a line resets the running highlight
            // position.
            return op is Aspose.Pdf.Operator.ConcatenateMatrix || op is Aspose.Pdf.Operator.SetTextMatrix;
        }

        private static bool IsOperatorNotBeginningWithBT(OperatorBlock baseOperator)
        {
            // This returns true for a line with content that does not start with
            // Constants.NoTextName. Any such line between two changes prevents their notes from
            // merging.
            return !baseOperator.GetName().StartsWith(Constants.NoTextName) && !string.IsNullOrWhiteSpace(baseOperator.GetName());
        }

        /// <summary>
        /// Splits the operators into text blocks and blocks of other content
        /// </summary>
        /// <param name="operators"></param>
        /// <returns></returns>
        private List<ContentBlock> ExtractContents(List<Aspose.Pdf.Operator> operators)
        {
            // Example: [q, cm, BT, Tf, Tj, ET, Q] yields ContentBlock [q], OperatorContainer [cm,
            // BT, Tf, Tj, ET] and ContentBlock [Q].
            List<ContentBlock> contents = new List<ContentBlock>();
            // The stack only records whether a text object is open. A BT seen while one is open
            // goes into the current container without a push, so nesting is one level deep.
            Stack openTextObjects = new Stack();
            ContentBlock prev = null;
            int n = operators.Count;
            for (int j = 0; j < n; j++)
            {
                Aspose.Pdf.Operator op = operators[j];
                if (openTextObjects.Count == 0 && op is Aspose.Pdf.Operator.BT)
                {
                    // An empty non-text block is added before the first text block, so a text
                    // block is never first in the list.
                    if (prev == null)
                    {
                        prev = new ContentBlock();
                        contents.Add(prev);
                    }
                    prev = new OperatorContainer();
                    contents.Add(prev);
                    prev.GetOperators().Add(operators[j]);
                    openTextObjects.Push(new object());
                }
                else
                {
                    // A cm or Tm directly before a top-level BT starts the text block, so its
                    // position travels with the text; the BT that follows then finds an open
                    // object and is simply appended.
                    if ((op is Aspose.Pdf.Operator.ConcatenateMatrix || op is Aspose.Pdf.Operator.SetTextMatrix) && j + 1 < operators.Count && operators[j + 1] is Aspose.Pdf.Operator.BT && openTextObjects.Count == 0)
                    {
                        if (prev == null)
                        {
                            prev = new ContentBlock();
                            contents.Add(prev);
                        }
                        prev = new OperatorContainer();
                        contents.Add(prev);
                        prev.GetOperators().Add(operators[j]);
                        openTextObjects.Push(new object());
                        continue;
                    }
                    if (op is Aspose.Pdf.Operator.ET)
                    {
                        // ET closes the container and opens a fresh non-text block for what
                        // follows, even when nothing follows.
                        prev.GetOperators().Add(operators[j]);
                        prev = new ContentBlock();
                        contents.Add(prev);
                        openTextObjects.Pop();
                    }
                    else
                    {
                        if (openTextObjects.Count == 0)
                        {
                            if (prev == null)
                            {
                                prev = new ContentBlock();
                                contents.Add(prev);
                            }
                            prev.GetOperators().Add(operators[j]);
                        }
                        else
                        {
                            prev.GetOperators().Add(operators[j]);
                        }
                    }
                }
            }
            return contents;
        }

        /// <summary>
        /// NoTextName holds the text "BT", which is used as a label and name prefix.
        /// ChangingString separates the names merged into one note.
        /// </summary>
        private static class Constants
        {
            public const string NoTextName = "BT";
            public static readonly string ChangingString = StringTable.GetString(1286926431);
            /// <summary>
            /// Each diff outcome maps to a DiffKind value, and IsInserted, IsDeleted and
            /// IsNotDeleted compare against these.
            /// </summary>
            public const ElementSettings.DiffKind OperationDeleted = ElementSettings.DiffKind.DeleteForm;
            public const ElementSettings.DiffKind OperationInserted = ElementSettings.DiffKind.BaseAndForm;
            public const ElementSettings.DiffKind OperationIntersected = ElementSettings.DiffKind.BaseAndDeleteForm;
        }

        private sealed class PageState
        {
            /// <summary>
            /// The form loop in CompareDocuments shares this through FormIndexState.OwnerPage and
            /// FormHighlightState.PageContext.
            /// </summary>
            public Aspose.Pdf.Page OutputPage;
        }

        private sealed partial class SourceLineSplitter
        {
            /// <summary>
            /// Holds the line whose name GetSourceWords splits into words.
            /// </summary>
            public OperatorBlock Block;
        }

        private sealed partial class TargetLineSplitter
        {
            public OperatorBlock Block;
        }

        private sealed partial class TargetWordSplitter
        {
            public NamedItem Word;
        }

        private sealed partial class SourceWordSplitter
        {
            public NamedItem Word;
        }

        private sealed partial class FormIndexState
        {
            public PageState OwnerPage;
            /// <summary>
            /// This is the 1-based index of the output form being rebuilt, and the loop in
            /// CompareDocuments advances it directly.
            /// </summary>
            public int FormIndex;
        }

        private sealed partial class FormHighlightState
        {
            public FormIndexState FormState;
            public PageState PageContext;
            /// <summary>
            /// Holds the target form matched to the current output form, or null when none matched.
            /// </summary>
            public PageInfo MatchedForm;
        }
        #endregion  Methods
    }
}
