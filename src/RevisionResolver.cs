/*
 * Applies accept or reject decisions to a Word document whose changes are wrapped in custom XML
 * markup tagged with a change id. Execute loads the document from the stream and visits it, and
 * VisitCustomXmlMarkupStart groups the tagged markup by id. ApplyChangeMarkup then resolves each
 * change by unwrapping or removing its markup, rewriting font properties for style changes. The
 * result is saved back into the same stream as DOCX, and the accepted and rejected counters record
 * how many changes were resolved each way.
 */
using Aspose.Words;
using Aspose.Words.Markup;
using Groupdocs.Comparison.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

internal sealed class RevisionResolver:DocumentOperationBase
{
    /// <summary>
    /// Decisions supplied by the caller; markup is collected only for ids found here.
    /// </summary>
    private readonly ChangeInfo[] _changes;
    /// <summary>
    /// Maps a change id to every markup element tagged with it, in the order the visitor meets
    /// them; one change can own several elements.
    /// </summary>
    private readonly Dictionary<int, IList<CustomXmlMarkup>> _changeMarkup;

    private Document _document;
    private MemoryStream _stream;
    /// <summary>
    /// The counters go up once per resolved change, not once per markup element.
    /// </summary>
    private int _acceptedCount;
    private int _rejectedCount;

    public RevisionResolver(ChangeInfo[] changes)
    {
        _changes = changes;
        _changeMarkup = new Dictionary<int, IList<CustomXmlMarkup>>();
    }

    public MemoryStream GetStream()
    {
        return _stream;
    }

    public void SetStream(MemoryStream stream)
    {
        _stream = stream;
    }

    public int GetAcceptedCount()
    {
        return _acceptedCount;
    }

    public void SetAcceptedCount(int count)
    {
        _acceptedCount = count;
    }

    public int GetRejectedCount()
    {
        return _rejectedCount;
    }

    public void SetRejectedCount(int count)
    {
        _rejectedCount = count;
    }

    public override void Execute()
    {
        FileValidator.RequireNonNull("ApplyDocumentChangesController...", GetStream());

        // Rewinds so the document is read from the beginning whatever position the stream was left
        // at.
        GetStream().Position = 0;
        _document = new Document(GetStream());
        // The visit only collects markup; the tree is changed afterwards in ApplyChangeMarkup, so
        // nodes are not moved or removed while the visitor walks them.
        _document.Accept(this);
        ApplyChangeMarkup();
        // The result is saved to a separate buffer and then copied over the truncated input
        // stream, so the caller's stream object ends up holding the new DOCX, positioned at its
        // end.
        using (var output = new MemoryStream())
        {
            _document.Save(output, SaveFormat.Docx);
            output.Position = 0;
            // Update data
            GetStream().SetLength(0);
            output.CopyTo(GetStream());
        }
    }


    /// <summary>
    /// Registers markup that has content, carries the id property and matches a supplied change,
    /// and passes over anything else. Every path returns the base result, so traversal continues
    /// into the markup's children and nested markup is collected too.
    /// </summary>
    public override VisitorAction VisitCustomXmlMarkupStart(CustomXmlMarkup customXmlMarkup)
    {
        var lastChild = customXmlMarkup.LastChild;
        if (lastChild == null)
        {
            return base.VisitCustomXmlMarkupStart(customXmlMarkup);
        }

        var customProperty = customXmlMarkup.Properties[StringTable.asf(1286927129)];
        if (customProperty == null)
        {
            return base.VisitCustomXmlMarkupStart(customXmlMarkup);
        }

        // The id is read from the property's text value and compared with ChangeInfo.Id; the first
        // supplied change with that id wins.
        var changeInfo = _changes.FirstOrDefault(it => it.Id == customProperty.Value.AsTo<int>());
        if (changeInfo == null)
        {
            return base.VisitCustomXmlMarkupStart(customXmlMarkup);
        }

        // fill the collection
        if (_changeMarkup.ContainsKey(changeInfo.Id))
            _changeMarkup[changeInfo.Id].Add(customXmlMarkup);
        else
            _changeMarkup.Add(changeInfo.Id, new List<CustomXmlMarkup>
            {
                customXmlMarkup
            });

        return base.VisitCustomXmlMarkupStart(customXmlMarkup);
    }


    /// <summary>
    /// Resolves each supplied change that has collected markup. An action other than Accept or
    /// Reject, or a type other than Insert, Delete or StyleChange, leaves the markup untouched and
    /// the counters unchanged.
    /// </summary>
    private void ApplyChangeMarkup()
    {
        foreach (var change in _changes)
        {
            var acceptedChange = change.Action == ComparisonAction.Accept;
            var rejectedChange = change.Action == ComparisonAction.Reject;

            if (!_changeMarkup.ContainsKey(change.Id))
            {
                continue;
            }

            var markup = _changeMarkup[change.Id];
            // Insert and Delete mirror each other: accepting an insert or rejecting a delete keeps
            // the content by unwrapping it, while rejecting an insert or accepting a delete
            // removes the markup with its content.
            switch (change.Type)
            {
                case ChangeType.Insert:

                    if (acceptedChange)
                        AcceptInsertChange(markup);

                    if (rejectedChange)
                        RejectInsertChange(markup);

                    continue;


                case ChangeType.Delete:

                    if (acceptedChange)
                        AcceptDeleteChange(markup);

                    if (rejectedChange)
                        RejectDeleteChange(markup);

                    continue;


                case ChangeType.StyleChange:

                    if (acceptedChange)
                        AcceptStyleChange(markup);

                    if (rejectedChange)
                        RejectStyleChange(markup);

                    continue;
            }

        }
    }

    /// <summary>
    /// Reads every new-value property the writer records for a changed font property, with the
    /// old value beside it. The property name becomes the Id and takes effect only if it equals a
    /// Font property name.
    /// </summary>
    private IList<StyleChangeInfo> GetStyleChangeInfos(CustomXmlMarkup customXmlMarkup)
    {
        var customXmlProperties = customXmlMarkup.Properties.Cast<CustomXmlProperty>();
        return customXmlProperties
            .Where(t => t.Uri == StringTable.asf(1286927202)
                        && t.Name.StartsWith(StringTable.asf(1286927191)))
            .Select(t => new
            {
                model = t,
                id = t.Name.Replace(StringTable.asf(1286927191), string.Empty)
            })
            .Select(t => new StyleChangeInfo
            {
                Id = t.id,
                NewValue = t.model.Value,
                OldValue = customXmlMarkup.Properties[StringTable.asf(1286927220) + t.id].Value
            }).ToList();
    }


    /// <summary>
    /// Writes each matching Font property that is writable and not Bidi, converting the value
    /// back from the invariant text RevisionHandler wrote.
    /// </summary>
    private void SetFontProperties(Aspose.Words.Font font, IList<StyleChangeInfo> styleChangeInfos)
    {
        var fontType = typeof(Aspose.Words.Font);
        var fontProperties = fontType.GetProperties();
        foreach (var property in fontProperties)
        {
            StyleChangeInfo changeItem = null;

            // Read-only and Bidi properties are skipped, and a change item whose Id names no Font
            // property is never matched.
            if (!property.CanWrite || property.Name.Contains("Bidi") || (changeItem = styleChangeInfos.FirstOrDefault(t => t.Id == property.Name)) == null)
            {
                continue;
            }

            // Example: an item with Id Bold and NewValue True is turned into the boolean true by
            // the property type's converter and assigned to Font.Bold.
            property.SetValue(font, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(changeItem.NewValue), null);
        }
    }

    /// <summary>
    /// Uses the same matching as SetFontProperties but writes OldValue, restoring the font to its
    /// values before the change.
    /// </summary>
    private void SetFontPropertiesRevert(Aspose.Words.Font font, IList<StyleChangeInfo> styleChangeInfos)
    {
        var fontType = typeof(Aspose.Words.Font);
        var fontProperties = fontType.GetProperties();
        foreach (var property in fontProperties)
        {
            StyleChangeInfo changeItem = null;

            if (!property.CanWrite || property.Name.Contains("Bidi") || (changeItem = styleChangeInfos.FirstOrDefault(t => t.Id == property.Name)) == null)
            {
                continue;
            }

            property.SetValue(font, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(changeItem.OldValue), null);
        }
    }

    /// <summary>
    /// Unwraps each element and writes the new values onto its font. For a paragraph, the font of
    /// its style is changed rather than the paragraph's alone, and nodes of other types are
    /// unwrapped without font changes.
    /// </summary>
    private void AcceptStyleChange(IEnumerable<CustomXmlMarkup> markup)
    {
        foreach (var customXmlMarkup in markup)
        {
            var styleChanges = GetStyleChangeInfos(customXmlMarkup);
            var node = GetMarkupNode(customXmlMarkup);

            if (node is Run)
            {
                SetFontProperties((node as Run).Font, styleChanges);
            }

            if (node is Paragraph)
            {
                SetFontProperties((node as Paragraph).ParagraphFormat.Style.Font, styleChanges);
            }
        }

        SetAcceptedCount(GetAcceptedCount() + 1);
    }

    /// <summary>
    /// Mirror of AcceptStyleChange that writes the old values and counts the change as rejected.
    /// </summary>
    private void RejectStyleChange(IEnumerable<CustomXmlMarkup> markup)
    {
        foreach (var customXmlMarkup in markup)
        {
            var styleChanges = GetStyleChangeInfos(customXmlMarkup);
            var node = GetMarkupNode(customXmlMarkup);

            if (node is Run)
            {
                SetFontPropertiesRevert((node as Run).Font, styleChanges);
            }

            if (node is Paragraph)
            {
                SetFontPropertiesRevert((node as Paragraph).ParagraphFormat.Style.Font, styleChanges);
            }
        }

        SetRejectedCount(GetRejectedCount() + 1);
    }

    /// <summary>
    /// Drops each tagged element together with its content.
    /// </summary>
    private void RejectInsertChange(IEnumerable<CustomXmlMarkup> markup)
    {
        foreach (var customXmlMarkup in markup)
        {
            RemoveMarkup(customXmlMarkup);
        }

        SetRejectedCount(GetRejectedCount() + 1);
    }

    /// <summary>
    /// Keeps the inserted content; GetMarkupNode is called only for its effect of moving the
    /// content out of the wrapper.
    /// </summary>
    private void AcceptInsertChange(IEnumerable<CustomXmlMarkup> markup)
    {
        foreach (var customXmlMarkup in markup)
        {
            GetMarkupNode(customXmlMarkup);
        }

        SetAcceptedCount(GetAcceptedCount() + 1);
    }

    /// <summary>
    /// Keeps the deleted content the same way, by unwrapping it.
    /// </summary>
    private void RejectDeleteChange(IEnumerable<CustomXmlMarkup> markup)
    {
        foreach (var customXmlMarkup in markup)
        {
            GetMarkupNode(customXmlMarkup);
        }

        SetRejectedCount(GetRejectedCount() + 1);
    }

    /// <summary>
    /// Deleted content is removed along with its wrapper and the neighbouring bookmarks.
    /// </summary>
    private void AcceptDeleteChange(IEnumerable<CustomXmlMarkup> markup)
    {
        foreach (var customXmlMarkup in markup)
        {
            RemoveMarkup(customXmlMarkup);
        }

        SetAcceptedCount(GetAcceptedCount() + 1);
    }




    /// <summary>
    /// Replaces the markup element with its content and returns the node that took its place.
    /// </summary>
    private static Node GetMarkupNode(CustomXmlMarkup customXmlMarkup)
    {
        // Bookmark nodes directly before and after the wrapper are removed with it, and other
        // neighbours are left alone.
        var bookmarkStart = customXmlMarkup.PreviousSibling;
        var bookmarkEnd = customXmlMarkup.NextSibling;
        if (bookmarkStart is BookmarkStart) bookmarkStart.Remove();
        if (bookmarkEnd is BookmarkEnd) bookmarkEnd.Remove();

        // Only the last child is moved out; any earlier children stay inside the wrapper and are
        // removed with it at the end.
        var node = customXmlMarkup.LastChild;
        var parent = customXmlMarkup.ParentNode;
        var styleProperty = customXmlMarkup.Properties["styleName"];
        Node newNode = null;

        newNode = parent.InsertBefore(node, customXmlMarkup);
        // A styleName property restores the style on an unwrapped run or paragraph and is ignored
        // for other node types.
        if (styleProperty != null)
        {
            if (newNode is Run) (newNode as Run).Font.StyleName = styleProperty.Value;
            else if (newNode is Paragraph) (newNode as Paragraph).ParagraphFormat.StyleName = styleProperty.Value;
        }

        customXmlMarkup.Remove();
        return newNode;
    }

    /// <summary>
    /// Removes the wrapper, its content and the adjacent bookmarks, leaving nothing of the change
    /// behind.
    /// </summary>
    private static void RemoveMarkup(CustomXmlMarkup customXmlMarkup)
    {
        var bookmarkStart = customXmlMarkup.PreviousSibling;
        var bookmarkEnd = customXmlMarkup.NextSibling;
        if (bookmarkStart is BookmarkStart) bookmarkStart.Remove();
        if (bookmarkEnd is BookmarkEnd) bookmarkEnd.Remove();

        customXmlMarkup.Remove();
    }
}
