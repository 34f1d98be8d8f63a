/*
 * Builds the result paragraph of a Word document comparison. ParagraphComparer copies style, list
 * and layout settings from the source paragraph and diffs the old paragraph's text against the new
 * one, optionally with a second target. It then groups consecutive tokens of one change type into
 * blocks. BuildTheOperation cuts each block into pieces that match aligned original runs, so each
 * piece can take a matched run's font, and it records the texts of runs it takes whole.
 * RunChangeWriter writes each piece as a run in revision markup with the author and time of diff 1
 * or 2, applies the insert, delete or style-change run style, and bookmarks each non-copy run.
 * ShapeChangeWriter flags inserted or deleted shapes with a marker run, tip text and a colored
 * image border.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Lists;
using Aspose.Words.Markup;
using Groupdocs.Comparison.Common;
using Node = Aspose.Words.Node;
using Paragraph = Aspose.Words.Paragraph;
using Run = Aspose.Words.Run;

internal sealed class ParagraphComparer : RevisionHandler<Paragraph>
{
    /// <summary>
    /// Hash codes of run texts that BuildTheOperation has taken whole. Nothing in this class clears
    /// the list, so a text taken in one paragraph stays skipped for every later paragraph this
    /// instance handles, and any other run with the same text is skipped too.
    /// </summary>
    private readonly List<int> _alreadyScannedRuns = new List<int>();
    /// <summary>
    /// Writes every piece of every block into the result paragraph, using the same comparison
    /// context as this comparer, so authors, times and run styles come from one place.
    /// </summary>
    private readonly RunChangeWriter _runWriter;

    public ParagraphComparer(ComparisonContext context)
        : base(context)
    {
        _runWriter = new RunChangeWriter(context);
    }

    /// <summary>
    /// Returns the list of a list-item paragraph as resolved by GetOrCopyList, or null when the
    /// paragraph is not a list item.
    /// </summary>
    internal List ResolveParagraphList(Paragraph sourceItem)
    {
        if (sourceItem.IsListItem)
            return GetOrCopyList(sourceItem.ListFormat.List);

        return null;
    }

    /// <summary>
    /// currentlyBuiltNode must be a Paragraph. secondSource is the old version, and
    /// targetResultItems[0] the new one. An optional targetResultItems[1] adds a second diff. The
    /// ref node is replaced only when the whole paragraph forms one non-copy block.
    /// </summary>
    public void CompareParagraph(Paragraph sourceItem, Paragraph secondSource, Paragraph[] targetResultItems, ref Node currentlyBuiltNode)
    {
        // The cast throws InvalidCastException when the ref node is not a Paragraph.
        var currentParagraph = (Paragraph)currentlyBuiltNode;

        var p = sourceItem;
        if (!string.IsNullOrEmpty(p.ParagraphFormat.StyleName))
        {
            var styleName = p.ParagraphFormat.StyleName; // Source paragraph style name
            // Reuses a style of the same name that is already in the result document; only when
            // none exists is the source document's style copied in, and the line below takes the
            // name from whichever style was found.
            var resultStyle = GetContext().Document.Styles.Cast<Style>().FirstOrDefault(s => s.Name == styleName) ??
                     GetContext().Document.Styles.AddCopy(p.Document.Styles[p.ParagraphFormat.StyleName]);
            currentParagraph.ParagraphFormat.StyleName = resultStyle.Name;
        }

        // The font is copied onto the result paragraph's style object, so the change applies to
        // that style and not to this paragraph alone.
        WordFormattingHelpers.CopyFontFormatting(p.ParagraphFormat.Style.Font, currentParagraph.ParagraphFormat.Style.Font);
        // Set list item settings
        if (p.IsListItem)
        {
            var list = ResolveParagraphList(p);
            currentParagraph.ListFormat.List = list;
            currentParagraph.ListFormat.ListLevelNumber = p.ListFormat.ListLevelNumber;
        }

        // Layout settings are copied one by one; paragraph format properties not listed here keep
        // the result paragraph's own values.
        currentParagraph.ParagraphFormat.LeftIndent = p.ParagraphFormat.LeftIndent;
        currentParagraph.ParagraphFormat.RightIndent = p.ParagraphFormat.RightIndent;
        currentParagraph.ParagraphFormat.Alignment = p.ParagraphFormat.Alignment;
        currentParagraph.ParagraphFormat.SpaceAfter = p.ParagraphFormat.SpaceAfter;
        currentParagraph.ParagraphFormat.SpaceBefore = p.ParagraphFormat.SpaceBefore;
        currentParagraph.ParagraphFormat.LineSpacing = p.ParagraphFormat.LineSpacing;
        currentParagraph.ParagraphFormat.WidowControl = p.ParagraphFormat.WidowControl;
        currentParagraph.ParagraphFormat.KeepTogether = p.ParagraphFormat.KeepTogether;
        currentParagraph.ParagraphFormat.KeepWithNext = p.ParagraphFormat.KeepWithNext;

        // The first source run supplies the default font for pieces that match no run; a paragraph
        // with no runs falls back to its style font.
        var r = p.Runs.Cast<Run>().FirstOrDefault();
        var runFont = r != null ? r.Font : currentParagraph.ParagraphFormat.Style.Font;

        var localStyleName = r != null ? r.Font.StyleName : string.Empty;
        // Only the first run's character style is checked and copied into the result document when
        // that document has no style of that name.
        if (!string.IsNullOrEmpty(localStyleName) && GetContext().Document.Styles.Cast<Style>().All(ss => ss.Name != localStyleName))
            GetContext().Document.Styles.AddCopy(p.Document.Styles[localStyleName]);


        // A null old version gives no old runs and an empty old text; a null new version is
        // handled the same way below.
        var oldRuns = secondSource != null ? secondSource.Runs.Cast<Run>().ToList() : new List<Run>();

        // source text
        string sourceText = NodeComparer.RemoveIgnoredText(oldRuns.Select(o => o.Text).Aggregate(string.Empty, (a, b) => a + b));

        var newRuns = targetResultItems[0] != null ? targetResultItems[0].Runs.Cast<Run>().ToList() : new List<Run>();
        string resultText = NodeComparer.RemoveIgnoredText(newRuns.Select(o => o.Text).Aggregate(string.Empty, (a, b) => a + b));

        // runsList[0] holds old runs and runsList[1] new runs in aligned slots, any of which may
        // be null; BuildTheOperation and the font check below read both lists with one slot
        // number.
        List<Run>[] runsList = NodeComparer.AlignNodes<Run>(oldRuns, newRuns);

        string resultInsertText = string.Empty;
        var secondTargetRuns = new List<Run>();
        if (targetResultItems.Length > 1 && targetResultItems[1] != null && targetResultItems[1].Runs.Count > 0)
        {
            secondTargetRuns = targetResultItems[1].Runs.Cast<Run>().ToList();
            resultInsertText = NodeComparer.RemoveIgnoredText(secondTargetRuns.Select(o => o.Text).Aggregate(string.Empty, (a, b) => a + b));
        }
        // With no second target, secondTargetRuns stays empty and the second-target runs add no candidates.
        List<Run>[] remnantRuns = NodeComparer.AlignNodes<Run>(oldRuns, secondTargetRuns);

        // The diff works on the concatenated texts with ignored text removed, so run boundaries
        // play no part in the tokens.
        var deleteTextEl =
            TextTokenizer.ComputeDiff(sourceText, resultText, TextTokenizer.DiffAlgorithm.FruitLooper)
                .ToList();

        // differences[0] is the first diff; with a second target slot, differences[1] is the
        // second diff, aligned by AlignFragments so both lists can be read at one index. The
        // second diff is built even when that slot is null or has no runs, in which case its text
        // is empty.
        List<ChangeEntry<string>>[] differences;
        if (targetResultItems.Length > 1)
        {
            var insertTextEl =
                TextTokenizer.ComputeDiff(resultInsertText, resultText, TextTokenizer.DiffAlgorithm.FruitLooper).ToList();
            differences = ChunkAligner<string>.AlignFragments(deleteTextEl, insertTextEl);
        }
        else
        {
            differences = new[] { deleteTextEl };
        }


        var tokenCount = differences[0].Count;

        var buffer = string.Empty;
        ChangeType operationFirst = ChangeType.None;
        var sectionPairCount = 0;
        var diffNumber = 1;
        var blockDiffNumber = 1;
        // Groups consecutive tokens of one change type into the buffer and writes a block when the
        // type changes or the tokens end; the token that broke a block is read again by stepping i
        // back. Example with Copy "a", Copy "b", Insert "c": i=0 and i=1 fill "ab". At i=2 the
        // Insert differs, so "ab" is written as Copy, i steps back to 1 and comes round to 2
        // again. "c" then fills a new buffer and, being last, is written as Insert, giving
        // sectionPairCount 2.
        for (var i = 0; i < tokenCount; i++)
        {
            var operation = Detect(targetResultItems, differences, i, out diffNumber);
            var operationType = operation.GetChangeType();
            // Tokens taken from the second diff have Insert and Delete swapped before grouping;
            // Copy and other types pass unchanged.
            if (diffNumber == 2)
            {
                if (operationType == ChangeType.Delete)
                    operationType = ChangeType.Insert;
                else if (operationType == ChangeType.Insert)
                    operationType = ChangeType.Delete;
            }

            // The test against 0 opens the first block with the first token's type; after that
            // operationFirst changes only when a block is written.
            if (operationFirst == 0) operationFirst = operationType;
            if (operationFirst == operationType)
            {
                buffer += operation.GetItem();
                // The block is written with the revision of its own tokens, not of the token that
                // ends it.
                blockDiffNumber = diffNumber;
                if (i < tokenCount - 1) continue;
            }
            sectionPairCount++;
            // BuildTheOperation may cut the buffer down to the part that matches one run and
            // return the rest through GetRemainder. This loop writes one run per piece until nothing
            // is left. Example: "Hello world" against run "Hello " writes "Hello ", then handles
            // "world".
            do
            {
                RevisionRecord operationBlockInfo = BuildTheOperation(buffer, runsList, remnantRuns, r);
                IList<CustomXmlProperty> templates = null;
                var blockType = operationFirst;

                // The font comparison runs only for an active, non-blank piece with a valid slot
                // while style-change detection is on; otherwise templates stays null and the block
                // keeps its type.
                if (operationBlockInfo.GetIsActive() && !String.IsNullOrEmpty(operationBlockInfo.GetContent().Trim()) &&
                    GetContext().StyleChangesDetectionEnabled && operationBlockInfo.GetIndex() > -1)
                {
                    Run sourceRun = null;
                    // A slot beyond this side's list gives no run, so the font comparison is
                    // skipped.
                    if (operationBlockInfo.GetIndex() < runsList[0].Count)
                    {
                        // A null slot falls back to the first non-null run on that side, so a
                        // piece aligned against a gap is still compared with some run's font.
                        sourceRun = runsList[0][operationBlockInfo.GetIndex()] ??
                                    runsList[0].FirstOrDefault(o => o != null);
                    }

                    Run destinationRun = null;
                    if (operationBlockInfo.GetIndex() < runsList[1].Count)
                    {
                        destinationRun = runsList[1][operationBlockInfo.GetIndex()] ??
                                         runsList[1].FirstOrDefault(o => o != null);
                    }

                    if (null != sourceRun && null != destinationRun)
                    {
                        templates = CompareFontProperties(
                            sourceRun.Font, destinationRun.Font
                            );
                        // Only an unchanged block becomes StyleChange when the fonts differ;
                        // insert and delete blocks keep their type and pass the templates on.
                        if (blockType == ChangeType.Copy && templates.Count > 0)
                            blockType = ChangeType.StyleChange;
                    }
                }

                // A matched run's font replaces runFont and stays in effect for later pieces and
                // blocks until another match replaces it.
                if (operationBlockInfo.GetRun() != null)
                    runFont = operationBlockInfo.GetRun().Font;

                _runWriter.AppendRunWithRevision(operationBlockInfo.GetContent(), runFont, blockType, blockDiffNumber, currentParagraph, templates);

                // The remainder becomes the next piece, and the do-while ends once
                // BuildTheOperation returns no remainder.
                buffer = operationBlockInfo.GetRemainder();
            } while (!String.IsNullOrEmpty(buffer));

            // On the last token, the loop ends here if the block just written had that token's
            // type; otherwise the last token still needs a block of its own and falls through to
            // the step back.
            if (i == (tokenCount - 1))
            {
                var type2 = operation.GetChangeType();
                if (diffNumber == 2)
                {
                    if (type2 == ChangeType.Delete)
                        type2 = ChangeType.Insert;
                    else if (type2 == ChangeType.Insert)
                        type2 = ChangeType.Delete;
                }

                if (operationFirst == type2)
                    continue;
            }
            i--;
            operationFirst = operationType;
        }

        // A single block that is not Copy means the whole paragraph changed one way, so the
        // paragraph itself is wrapped in revision markup and replaces the ref node, with the
        // author and time of the last token's diff. With no tokens, sectionPairCount is 0 and the
        // node stays as built.
        if (sectionPairCount == 1 && operationFirst != ChangeType.Copy)
        {
            currentlyBuiltNode = CreateRevisionMarkup(currentParagraph, operationFirst,
                GetContext().Authors[diffNumber],
                GetContext().Times[diffNumber], null);
        }
    }

    private bool IsTransformationBlocker(string text)
    {
        int hashCode = text.GetHashCode();
        return this._alreadyScannedRuns.Contains(hashCode);
    }

    private void AddHashInBlocker(string text)
    {
        int hashCode = text.GetHashCode();
        this._alreadyScannedRuns.Add(hashCode);
    }

    #region differences handlers

    /// <summary>
    /// Current insert transformation chain that can produce not use existing Run element 
    /// </summary>
    /// <param name="text">Transformation text</param>
    /// <param name="sourceRuns"></param>
    /// <param name="remnantRuns"></param>
    /// <param name="originalRun"></param>
    /// <returns>Information about transformation</returns>
    private RevisionRecord BuildTheOperation(string text, List<Run>[] sourceRuns, List<Run>[] remnantRuns, Run originalRun)
    {
        // Scans the aligned slots in order: the old run, then the new run, then the second-target
        // run. Exact equality takes the whole text. A run text at the start of the text shortens
        // the content to that run. A run text found later leaves only the prefix. The rest goes
        // back through SetRemainder. With no match, the result is inactive with index -1.
        var opInfo = new RevisionRecord();
        // Starts from the caller's run and the whole text, so a scan over no old runs returns them
        // unchanged.
        opInfo.SetIsActive(false);
        opInfo.SetRun(originalRun);
        opInfo.SetContent(text);
        opInfo.SetRemainder(string.Empty);
        opInfo.SetIndex(-1);


        bool isExactMatch;
        Run matchedRun = null;
        // Only the slot numbers of sourceRuns[0] are scanned, and remnantRuns[1] is checked
        // against its own count before use.
        for (var i = 0; i < sourceRuns[0].Count; i++)
        {
            var currentRunText = string.Empty;
            isExactMatch = false;
            var matchIndex = -1;
            ////subject
            if (sourceRuns[0][i] != null)
            {
                currentRunText = sourceRuns[0][i].Text;
                // A blocked text ends this slot at once, so the later candidates at the same index
                // are not tried.
                if (IsTransformationBlocker(currentRunText)) continue;


                isExactMatch = currentRunText == opInfo.GetContent();
                matchIndex = opInfo.GetContent().IndexOf(currentRunText, StringComparison.InvariantCulture);

                // A run that starts the text, or that contains the whole text, becomes the
                // candidate run; containment alone sets no match index, so the next candidate is
                // still tried.
                if (matchIndex == 0 || currentRunText.IndexOf(opInfo.GetContent(), StringComparison.InvariantCulture) >= 0)
                {
                    matchedRun = sourceRuns[0][i];
                }
            }

            // The new run is tried only when the old run gave neither an exact match nor an
            // occurrence inside the text.
            if (sourceRuns[1][i] != null && !isExactMatch && matchIndex == -1)
            {
                currentRunText = sourceRuns[1][i].Text;
                if (IsTransformationBlocker(currentRunText)) continue;

                isExactMatch = currentRunText == opInfo.GetContent();
                matchIndex = opInfo.GetContent().IndexOf(currentRunText, StringComparison.InvariantCulture);

                if (matchIndex == 0 ||
                    currentRunText.IndexOf(opInfo.GetContent(), StringComparison.InvariantCulture) >= 0)
                {
                    matchedRun = sourceRuns[1][i];
                }
            }

            //destination
            if ((remnantRuns[1].Count > i) && (null != remnantRuns[1][i]) && (!isExactMatch) && matchIndex == -1)
            {
                // The second-target run is the last candidate and is tried under the same
                // conditions as the new run.
                currentRunText = remnantRuns[1][i].Text;
                if (IsTransformationBlocker(currentRunText)) continue;

                isExactMatch = currentRunText == opInfo.GetContent();
                matchIndex = opInfo.GetContent().IndexOf(currentRunText, StringComparison.InvariantCulture);

                if (matchIndex == 0 || currentRunText.IndexOf(opInfo.GetContent(), StringComparison.InvariantCulture) >= 0)
                    matchedRun = remnantRuns[1][i];
            }

            // matchedRun is declared outside the loop, so the reported run can be a candidate from
            // an earlier slot. Once any slot is scanned, it replaces the caller's run, even when
            // it is null.
            opInfo.SetRun(matchedRun);

            // An exact match takes the whole text and leaves no remainder.
            if (isExactMatch)
            {
                opInfo.SetIndex(i);
                opInfo.SetIsActive(true);
                AddHashInBlocker(currentRunText);
                break;
            }

            // When the text starts with the run text, the content becomes the run text and the
            // rest goes back as remainder. Example: text "abcdef" with run "abc" gives content
            // "abc" and remainder "def".
            if (matchIndex == 0)
            {
                // A run text of equal length would already be an exact match, so only a longer
                // text leaves a remainder.
                if (text.Length > currentRunText.Length)
                    opInfo.SetRemainder(opInfo.GetContent().Substring(currentRunText.Length));

                opInfo.SetIndex(i);
                AddHashInBlocker(currentRunText);
                opInfo.SetContent(currentRunText);
                opInfo.SetIsActive(true);
                break;
            }

            // When the run text is found later in the text, the prefix is written now and the
            // remainder starts with the run text, so the next call can match it at position 0.
            // Example: "ab cd" with run "cd" gives content "ab " and remainder "cd". This case
            // does not block the run text.
            if (matchIndex > 0)
            {
                opInfo.SetIndex(i);
                opInfo.SetRemainder(opInfo.GetContent().Substring(matchIndex));
                opInfo.SetContent(opInfo.GetContent().Substring(0, matchIndex));
                opInfo.SetIsActive(true);
                break;
            }
        }

        return opInfo;
    }

    #endregion differences handlers

    #region split blocks on content generators

    /// <summary>
    /// Get't a a fresh edition of documents to compare
    /// </summary>
    /// <param name="targetResultItems">1 String</param>
    /// <param name="differences">2 String</param>
    /// <param name="index"></param>
    /// <param name="diffNumber">1 or 2 edition for comparing</param>
    /// <returns>Returns the next Token</returns>
    private static ChangeEntry<String> Detect(Paragraph[] targetResultItems, List<ChangeEntry<String>>[] differences, int index, out int diffNumber)
    {
        diffNumber = 1;
        if (targetResultItems.Length > 1)
        {
            // A null first-diff entry at this index means the token is read from the second diff.
            diffNumber = differences[0][index] != null ? 1 : 2;
        }
        ChangeEntry<String> change;
        if (differences[0][index] != null)
        {
            change = differences[0][index];
            // A second-diff entry that is not Copy and whose type differs from the first wins.
            // Example: first Copy "x" and second Insert "x" gives the Insert with diff number 2;
            // first Delete "y" and second Delete "y" keeps the first with diff number 1.
            if (targetResultItems.Length > 1 && differences[1][index] != null && differences[1][index].GetChangeType() != ChangeType.Copy && differences[0][index].GetChangeType() != differences[1][index].GetChangeType())
            {
                change = differences[1][index];
                diffNumber = 2;
            }
        }
        else
        {
            change = differences[1][index];
        }

        return change;
    }
    #endregion split blocks on content generators
}


/// <summary>
/// Writes single runs into the result document with revision markup; each ParagraphComparer creates
/// one of these on its own context.
/// </summary>
internal sealed class RunChangeWriter : RevisionHandler<Run>
{

    public RunChangeWriter(ComparisonContext context)
        : base(context)
    {
    }

    /// <summary>
    /// Creates a run with the text and a copy of originalRun's font, then calls the handler's mark
    /// for Delete, Insert or Copy; other types mark nothing. The run is returned without being
    /// added to any parent.
    /// </summary>
    internal Node AppendNodeWithChange(string text, ChangeType operation, Run originalRun)
    {

        var newRun = new Run(GetContext().Document, text);
        WordFormattingHelpers.CopyFontFormatting(originalRun.Font, newRun.Font);



        switch (operation)
        {
            case ChangeType.Delete:
                MarkAsDeleted();
                break;
            case ChangeType.Insert:
                MarkAsInserted();
                break;
            case ChangeType.Copy:
                MarkAsCopy();
                break;
        }

        return newRun;
    }

    /// <summary>
    /// diffNumber selects the Authors and Times entries, and is 1 or 2.
    /// </summary>
    internal Run AppendRunWithRevision(string text, Font runFont, ChangeType operation, int diffNumber,
                         CompositeNode target, IList<CustomXmlProperty> templates)
    {
        //Создадим новый ран содержащий измененный текст
        Run newRun = new Run(GetContext().Document, text);

        switch (operation)
        {
            case ChangeType.Insert:
            case ChangeType.Delete:
            case ChangeType.StyleChange:
                // The style-name entry is added to the caller's list when one is passed, otherwise
                // to a new list.
                if (null == templates)
                    templates = new List<CustomXmlProperty>();
                // Records the style name of the new run before runFont and the revision style
                // below are applied.
                templates.Add(new CustomXmlProperty(ProductSpecificModule.StyleChangeProperty, string.Empty, newRun.Font.StyleName));
                break;
        }


        // Authors and Times are indexed by diffNumber, so they need an entry at 1, and at 2
        // whenever a second diff is in use.
        Node n = CreateRevisionMarkup(newRun, operation, GetContext().Authors[diffNumber], GetContext().Times[diffNumber], templates);

        // The markup node must be in the tree before the bookmarks below, which are placed through
        // its parent; the font and style are set on newRun after this.
        target.AppendChild(n);


        if (runFont != null)
        {
            // A null runFont leaves the new run's font as it was created.
            WordFormattingHelpers.CopyFontFormatting(runFont, newRun.Font);
        }


        // Runs after the font copy, so the revision style name replaces any style name the copy
        // set; Copy and other types keep the copied style.
        switch (operation)
        {
            case ChangeType.Insert:
                newRun.Font.StyleName = GetContext().InsertStyleRun.Name;
                break;
            case ChangeType.Delete:
                newRun.Font.StyleName = GetContext().DeleteStyleRun.Name;
                break;
            case ChangeType.StyleChange:
                newRun.Font.StyleName = GetContext().StyleChangedStyleRun.Name;
                break;
        }

        // Copy runs get no bookmark; every other type, StyleChange included, is bookmarked.
        if (operation == ChangeType.Copy) return newRun;

        //Bookmark the run            
        n.ParentNode.InsertBefore(new BookmarkStart(GetContext().Document, ProductSpecificModule.ChangesPrefix + GetContext().CurrentChangeIndex), n);
        // The start goes before and the end after the markup node, both named with ChangesPrefix
        // plus the context's current change index, so the range covers that node.
        n.ParentNode.InsertAfter(new BookmarkEnd(GetContext().Document, ProductSpecificModule.ChangesPrefix + GetContext().CurrentChangeIndex), n);


        return newRun;
    }
}

/// <summary>
/// Handles shapes during comparison, flagging resolved shapes and marking processed ones as
/// inserted or deleted.
/// </summary>
internal sealed class ShapeChangeWriter : RevisionHandler<Shape>
{
    private Shape _targetClone;
    public ShapeChangeWriter(ComparisonContext context)
        : base(context)
    {
    }
    /// <summary>
    /// Appends a marker run built from the current node index to the current container.
    /// </summary>
    private void AddSignForTextNoChanges(Shape shape)
    {
        Run run = new Run(GetContext().Document, "BC" + GetContext().CurrentNodeIndex + "ZZZ");
        GetContext().CurrentContainer.AppendChild(run);
    }

    public void CompareShapes(Shape sourceItem, Shape shape, Shape[] shapeList, ref Node node)
    {
    }
    /// <summary>
    /// For Delete and Insert, appends a fixed marker run in the delete or insert run style's color
    /// to the current container and sets the shape's screen tip and alternative text. Image shapes
    /// also get a single border of width 2.0 in that color. Other change types change nothing.
    /// </summary>
    private void AddSignForTextWithChanges(Shape shape)
    {
        BorderCollection border;
        Run run;
        switch (GetChangeType())
        {
            case ChangeType.Delete:
                run = new Run(GetContext().Document, "BD1ZZZ");
                run.Font.Color = GetContext().DeleteStyleRun.Font.Color;
                GetContext().CurrentContainer.AppendChild(run);
                shape.ScreenTip = shape.AlternativeText = "Shape was deleted";
                if (shape.HasImage)
                {
                    border = shape.ImageData.Borders;
                    if (border != null)
                    {
                        border.Color = GetContext().DeleteStyleRun.Font.Color;
                        border.LineWidth = 2.0;
                        border.LineStyle = LineStyle.Single;
                    }
                }
                break;
            case ChangeType.Insert:
                run = new Run(GetContext().Document, "BI1ZZZ");
                run.Font.Color = GetContext().InsertStyleRun.Font.Color;
                GetContext().CurrentContainer.AppendChild(run);
                shape.ScreenTip = shape.AlternativeText = "Shape was added";
                if (shape.HasImage)
                {
                    border = shape.ImageData.Borders;
                    if (border != null)
                    {
                        border.Color = GetContext().InsertStyleRun.Font.Color;
                        border.LineWidth = 2.0;
                        border.LineStyle = LineStyle.Single;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Flags source1 according to the handler's current change type and returns it as the resolved
    /// node.
    /// </summary>
    protected internal override Node ResolveNode(Shape source1, Shape source2)
    {
        AddSignForTextWithChanges(source1);
        return source1;
    }
    /// <summary>
    /// An inserted node takes precedence. With only an inserted node it is marked inserted, with
    /// both present neither mark is set here, and with only a deleted node it is marked deleted;
    /// base processing then runs in every case.
    /// </summary>
    public override Node ProcessNode()
    {
        if (GetInsertedNode() != null)
        {
            _targetClone = GetInsertedNode();
            if (GetDeletedNode() == null)
            {
                MarkAsInserted();
            }
        }
        else if (GetDeletedNode() != null)
        {
            _targetClone = GetDeletedNode();
            MarkAsDeleted();
        }
        return base.ProcessNode();
    }


}
