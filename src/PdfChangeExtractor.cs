/*
 * Reads a PDF from the stream given to SetStream and turns its colored text into a list of
 * ChangeInfo records. Execute walks the pages in order and collects each page's text fragments. It
 * keeps the fragments that FilterTextFragment accepts, and GetChangeType maps each kept fragment's
 * foreground color to a change type. SetStream must be called before Execute, and GetChanges
 * returns the list built by the latest run.
 */
using Aspose.Pdf.Text;
using Groupdocs.Comparison.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class PdfChangeExtractor:OperationBase
{
    private MemoryStream _stream;
    private List<ChangeInfo> _changes;
    /// <summary>
    /// Lower-cased color name of the last fragment FilterTextFragment examined; it carries across
    /// page boundaries, so repeats are judged over the whole document.
    /// </summary>
    private string _lastColor = string.Empty;

    public PdfChangeExtractor()
    {
    }

    public MemoryStream GetStream()
    {
        return _stream;
    }

    public void SetStream(MemoryStream stream)
    {
        _stream = stream;
    }

    public override void Execute()
    {
        FileValidator.RequireNonNull("FindTextAbsorberController...", GetStream());

        // A fresh list for each run, so a repeated Execute does not append to the previous
        // results.
        SetChanges(new List<ChangeInfo>());
        var document = new Aspose.Pdf.Document(GetStream());

        // Ids run from 0 across the whole document, not per page, so the third kept fragment
        // overall gets Id 2 whatever page it sits on.
        var index = 0;
        for (var page = 1; page <= document.Pages.Count; page++)
        {
            var textAbsorber = new TextFragmentAbsorber();
            var currentPage = document.Pages[page];
            currentPage.Accept(textAbsorber);

            foreach (var fragment in textAbsorber.TextFragments.Cast<TextFragment>()
                .Where(FilterTextFragment))
            {
                var changes = GetChanges();
                // The box records only the fragment's left edge and top (XIndent and URY) with a
                // fixed 5 by 5 size, while the page record carries the page number and size.
                var current = new ChangeInfo
                {
                    Id = index++,
                    Text = fragment.Text,
                    Type = GetChangeType(fragment),
                    Box = new Groupdocs.Comparison.Common.Rectangle()
                    {
                        X = (float)fragment.Position.XIndent,
                        Y = (float)fragment.Rectangle.URY,
                        Width = 5,
                        Height = 5
                    },

                    Page = new Groupdocs.Comparison.Common.Page(page, (float)currentPage.Rect.Width, (float)currentPage.Rect.Height)
                };

                changes.Add(current);
            }
        }
    }

    public List<ChangeInfo> GetChanges()
    {
        return _changes;
    }

    private void SetChanges(List<ChangeInfo> changes)
    {
        _changes = changes;
    }

    /// <summary>
    /// Accepts a fragment only when its color differs from the previous fragment's and is one of
    /// the three diff colors, so consecutive fragments of one color yield a single change from the
    /// first of them.
    /// </summary>
    private bool FilterTextFragment(TextFragment textFragment)
    {
        var color = (textFragment.TextState.ForegroundColor.ToRgb()).Name;
        var lowerCaseColor = color.ToLower();
        if (lowerCaseColor == _lastColor)
        {
            return false;
        }

        // The last color is updated before the diff-color check, so a plain fragment between two
        // fragments of the insertion color lets the second of them through.
        _lastColor = lowerCaseColor;
        return lowerCaseColor.Equals(DiffColors.InsertionColor.Name, StringComparison.InvariantCultureIgnoreCase)
            || lowerCaseColor.Equals(DiffColors.DeletedColor.Name, StringComparison.InvariantCultureIgnoreCase)
            || lowerCaseColor.Equals(DiffColors.StyleChangeColor.Name, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Checks deletion first, then insertion, then style change; a color matching none of them
    /// falls back to Copy.
    /// </summary>
    private static ChangeType GetChangeType(TextFragment textFragment)
    {
        var color = (textFragment.TextState.ForegroundColor.ToRgb()).Name;
        var lowerCaseColor = color.ToLower();

        if (lowerCaseColor.Equals(DiffColors.DeletedColor.Name, StringComparison.InvariantCultureIgnoreCase))
        {
            return ChangeType.Delete;
        }

        if (lowerCaseColor.Equals(DiffColors.InsertionColor.Name, StringComparison.InvariantCultureIgnoreCase))
        {
            return ChangeType.Insert;
        }

        if (lowerCaseColor.Equals(DiffColors.StyleChangeColor.Name, StringComparison.InvariantCultureIgnoreCase))
        {
            return ChangeType.StyleChange;
        }

        return ChangeType.Copy;
    }
}
