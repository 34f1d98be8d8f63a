using System;
using System.Collections;
using Aspose.Words;
using Groupdocs.Comparison.Common;

/// <summary>
/// The state of a Word comparison that the node handlers read and advance while they build the
/// result document.
/// </summary>
public interface ComparisonContext
{
    /// <summary>
    /// The result document.
    /// </summary>
    Document Document { get; }

    /// <summary>
    /// The index of the current change; runs of one change share it.
    /// </summary>
    int CurrentChangeIndex { get; set; }

    /// <summary>
    /// The type of the change written last.
    /// </summary>
    ChangeType PreviousDiffType { get; set; }

    /// <summary>
    /// Authors: slot 0 is the baseline, slots 1..n are the revisions.
    /// </summary>
    string[] Authors { get; }

    /// <summary>
    /// Change times, in the slots of <see cref="Authors"/>.
    /// </summary>
    DateTime[] Times { get; }

    /// <summary>
    /// True when font changes of copied text are reported as style changes.
    /// </summary>
    bool StyleChangesDetectionEnabled { get; }

    /// <summary>
    /// The character style of inserted text.
    /// </summary>
    Style InsertStyleRun { get; }

    /// <summary>
    /// The character style of deleted text.
    /// </summary>
    Style DeleteStyleRun { get; }

    /// <summary>
    /// The character style of text whose formatting changed.
    /// </summary>
    Style StyleChangedStyleRun { get; }

    /// <summary>
    /// The result node that new nodes are appended to, or null for the document itself.
    /// </summary>
    CompositeNode CurrentContainer { get; }

    /// <summary>
    /// The index of the node being compared.
    /// </summary>
    int CurrentNodeIndex { get; }

    /// <summary>
    /// The result document's copies of source lists, keyed by the source list's hash code.
    /// </summary>
    Hashtable ListsRefs { get; }
}
