using System;
using System.Collections.Generic;
using System.IO;
using Groupdocs.Comparison.Common;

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
    /// Reads the outline of <see cref="OutputStream"/> and updates the changes.
    /// </summary>
    public override void Execute()
    {
        throw new NotImplementedException("issue 3");
    }
}
