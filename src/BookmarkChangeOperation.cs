using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Groupdocs.Comparison.Common;
using UglyToad.PdfPig.Outline;

/// <summary>
/// Finds where each change lies in the PDF form of the result: sets each change's Page and Box
/// from the PDF outline entry named after its change bookmark.
/// </summary>
internal sealed class BookmarkChangeOperation : OperationBase
{
    private readonly List<ChangeInfo> changes;

    /// <summary>
    /// An operation for the given changes.
    /// </summary>
    public BookmarkChangeOperation(List<ChangeInfo> changes)
    {
        this.changes = changes;
    }

    /// <summary>
    /// The PDF made from the result document.
    /// </summary>
    public MemoryStream OutputStream { get; set; }

    /// <summary>
    /// Reads the outline of <see cref="OutputStream"/> and updates the changes: the page (its
    /// number from 1 and size) and the box (left, top, width, height in PDF points, from the
    /// page's bottom) of the first entry of each change.
    /// </summary>
    public override void Execute()
    {
        using (var pdf = UglyToad.PdfPig.PdfDocument.Open(OutputStream.ToArray()))
        {
            Bookmarks bookmarks;
            if (!pdf.TryGetBookmarks(out bookmarks))
            {
                return;
            }
            foreach (var entry in bookmarks.GetNodes().OfType<DocumentBookmarkNode>().Where(e => e.Title.StartsWith(ProductSpecificModule.ChangesPrefix, StringComparison.Ordinal)))
            {
                var change = changes.FirstOrDefault(c => c.Page == null && ProductSpecificModule.ChangesPrefix + c.Id == entry.Title);
                if (change != null)
                {
                    var page = pdf.GetPage(entry.PageNumber);
                    var box = entry.Destination.Coordinates;
                    change.Page = new Page(entry.PageNumber, (float)page.Width, (float)page.Height);
                    change.Box = new Rectangle((float)box.Left, (float)box.Top, (float)(box.Right - box.Left), (float)(box.Top - box.Bottom));
                }
            }
        }
        ReportProgress(100);
    }
}
