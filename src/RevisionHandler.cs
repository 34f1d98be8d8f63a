using Aspose.Words;
using Aspose.Words.Lists;
using Aspose.Words.Markup;
using Aspose.Words.Tables;
using Groupdocs.Comparison.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

/// <summary>
/// Defines an abstract comparison tree node
/// </summary>
abstract class RevisionHandler<T> : NodeRenderer where T : Node
{
    /// <summary>
    /// The node diff type
    /// </summary>
    private ChangeType diffType;
    /// <summary>
    /// The source node
    /// </summary>
    private T sourceNode;
    /// <summary>
    /// The target node
    /// </summary>
    private T targetNode;
    /// <summary>
    /// The comparison context
    /// </summary>
    private ComparisonContext context;

    /// <summary>
    /// Creates an instance of abstract node
    /// </summary>
    /// <param name="context">The comparison context</param>
    protected RevisionHandler(ComparisonContext context)
    {
        this.SetContext(context);
    }

    /// <summary>
    /// Gets the node diff type
    /// </summary>
    protected internal ChangeType GetChangeType()
    {
        return this.diffType;
    }

    /// <summary>
    /// Sets the node diff type
    /// </summary>
    private void SetChangeType(ChangeType value)
    {
        this.diffType = value;
    }

    /// <summary>
    /// Gets the source node
    /// </summary>
    protected T GetDeletedNode()
    {
        return this.sourceNode;
    }

    /// <summary>
    /// Sets the source node
    /// </summary>
    private void SetDeletedNode(T value)
    {
        this.sourceNode = value;
    }

    /// <summary>
    /// Gets the target node
    /// </summary>
    protected T GetInsertedNode()
    {
        return this.targetNode;
    }

    /// <summary>
    /// Sets the target node
    /// </summary>
    private void SetInsertedNode(T value)
    {
        this.targetNode = value;
    }

    /// <summary>
    /// Gets the comparison context
    /// </summary>
    protected ComparisonContext GetContext()
    {
        return this.context;
    }

    /// <summary>
    /// Sets the comparison context
    /// </summary>
    private void SetContext(ComparisonContext value)
    {
        this.context = value;
    }

    /// <summary>
    /// The cast throws InvalidCastException when node is not a T; a null node is stored as
    /// null.
    /// </summary>
    internal virtual void AssignDeletedNode(Node node)
    {
        SetDeletedNode((T)node);
    }

    /// <summary>
    /// Same cast rule as AssignDeletedNode: a non-T node throws, a null node clears the target.
    /// </summary>
    internal virtual void AssignInsertedNode(Node node)
    {
        SetInsertedNode((T)node);
    }

    /// <summary>
    /// Appends the node to document with to specified container or without container
    /// </summary>
    /// <param name="node">The node to append</param>
    /// <param name="container">The container to append to</param>
    /// <param name="document">The comparison document</param>
    /// <returns>
    ///   The appended node
    /// </returns>
    protected Aspose.Words.Node AppendToContainer(Node node, CompositeNode container, DocumentBase document)
    {
        // With no container the node goes straight under the document root.
        if (container == null)
        {
            return document.AppendChild(node);
        }
        return container.AppendChild(node);
    }

    /// <summary>
    /// Appends the node to document using imported copy of node in case container is specified or without container
    /// </summary>
    /// <param name="node">The node to append</param>
    /// <param name="container">The container to append to</param>
    /// <returns>
    ///   The appended node
    /// </returns>
    protected Aspose.Words.Node CopyNodeWithRevision(Node node, CompositeNode container)
    {
        // A shallow import (children not included) gives a copy owned by the comparison document,
        // which can then be appended there.
        var importedCopy = (T)GetContext().Document.ImportNode(node, false, ImportFormatMode.KeepSourceFormatting);

        // Subclasses may return a different node, such as the wrapper built by
        // CreateRevisionMarkup, rather than the imported copy.
        var nodeWithChanges = ResolveNode(importedCopy, (T)node);

        // A changed node type means the copy was wrapped in change markup.
        var diffChanged = nodeWithChanges.NodeType != node.NodeType;

        var result = AppendToContainer(nodeWithChanges, container, GetContext().Document);

        if (result != null)
        {
            OnNodeAppended(result);
        }
        // Copy changes never advance the change index. Other types advance it only when the node
        // came back wrapped.
        if (GetChangeType() != ChangeType.Copy)
        {

            if (diffChanged)
            {
                GetContext().CurrentChangeIndex++;
            }
        }

        return result;
    }

    /// <summary>
    /// Appends the target node, or the source node when there is no target, to the current container
    /// </summary>
    /// <returns></returns>
    public virtual Aspose.Words.Node ProcessNode()
    {
        // The inserted node wins when both are set. With neither set, nothing is appended and null
        // is returned.
        if (this.GetInsertedNode() != null)
        {
            return CopyNodeWithRevision(this.GetInsertedNode(), GetContext().CurrentContainer);
        }
        if (this.GetDeletedNode() == null)
        {
            return null;
        }
        return CopyNodeWithRevision(this.GetDeletedNode(), GetContext().CurrentContainer);
    }

    /// <summary>
    /// Applies the changes by comparing changes between source and target nodes
    /// </summary>
    /// <param name="importedCopy">The imported copy.</param>
    /// <param name="originalNode">The original node.</param>
    /// <returns></returns>
    protected internal virtual Node ResolveNode(T importedCopy, T originalNode)
    {
        return importedCopy;
    }

    //change markers
    /// <summary>
    /// Processes the node to mark node with change tracking info
    /// </summary>
    /// <param name="result">The result node.</param>
    protected internal virtual void OnNodeAppended(Aspose.Words.Node result)
    {

    }

    /// <summary>
    /// Appends the node with corresponding change markers.
    /// </summary>
    /// <param name="node">The node to append.</param>
    /// <param name="diffType">Type of the diff.</param>
    /// <param name="modifiedBy">The modified by.</param>
    /// <param name="modifiedAt">The modified at.</param>
    /// <param name="changeProps">Additional change properties.</param>
    /// <returns></returns>
    protected virtual Node CreateRevisionMarkup(Node node, ChangeType diffType, string modifiedBy, DateTime? modifiedAt, IList<CustomXmlProperty> changeProps)
    {
        // No markup for Copy or None. The type is still recorded, so the next real change counts
        // as a new change.
        if (diffType == ChangeType.Copy || diffType == ChangeType.None)
        {
            GetContext().PreviousDiffType = diffType;
            return node;
        }
        // A missing time falls back to the current UTC time.
        var modifiedAtOrCurrentTime = modifiedAt ?? DateTime.UtcNow;
        var modifiedByOrDefaultName = modifiedBy ?? StringTable.asf(1286927896);
        // Consecutive markups of the same type share one index. Example: from index 4 after a
        // Copy, Insert, Insert, Delete get 5, 5, 6.
        if (GetContext().PreviousDiffType != diffType)
        {
            GetContext().PreviousDiffType = diffType;
            GetContext().CurrentChangeIndex++;
        }

        // Later checks override earlier ones. Row and Cell must follow the composite check, and
        // drawings are forced back to Inline even when composite.
        var nodeMarkupLevel = MarkupLevel.Inline;
        if (node is CompositeNode)
        {
            nodeMarkupLevel = MarkupLevel.Block;
        }
        if (node is Row)
        {
            nodeMarkupLevel = MarkupLevel.Row;
        }
        if (node is Cell)
        {
            nodeMarkupLevel = MarkupLevel.Cell;
        }
        if ((node is Aspose.Words.Drawing.DrawingML || node is Aspose.Words.Drawing.Shape))
        {
            nodeMarkupLevel = MarkupLevel.Inline;
        }

        var container = new CustomXmlMarkup(this.GetContext().Document, nodeMarkupLevel) { Element = StringTable.asf(1286927100) };
        container.Properties.Add(new CustomXmlProperty(StringTable.asf(1286927056), string.Empty, diffType.ToString()));
        container.Properties.Add(new CustomXmlProperty(StringTable.asf(1286927045), string.Empty, modifiedByOrDefaultName));
        container.Properties.Add(new CustomXmlProperty(StringTable.asf(1286927160), string.Empty, modifiedAtOrCurrentTime.ToString(StringTable.asf(1286927121))));
        // Invariant culture keeps the index digits independent of the machine locale.
        container.Properties.Add(new CustomXmlProperty(StringTable.asf(1286927129), string.Empty, this.GetContext().CurrentChangeIndex.ToString(CultureInfo.InvariantCulture)));

        // Standard properties go in first. A caller property with the same name is skipped, and
        // among duplicate caller names the first one wins.
        if (changeProps != null)
        {
            foreach (var prop in changeProps)
            {
                if (container.Properties[prop.Name] == null)
                {
                    container.Properties.Add(prop);  
                }
            }
        }
       
        // The node becomes the markup's child, so callers must insert the returned markup, not the
        // node.
        container.AppendChild(node);
        return container;
    }

    protected internal void MarkAsDeleted()
    {
        SetChangeType(ChangeType.Delete);
    }

    protected internal void MarkAsInserted()
    {
        SetChangeType(ChangeType.Insert);
    }

    protected internal void MarkAsCopy()
    {
        SetChangeType(ChangeType.Copy);
    }

    protected internal void MarkAsStyleChange()
    {
        SetChangeType(ChangeType.StyleChange);
    }

    /// <summary>
    /// Gets the font changes
    /// </summary>
    /// <param name="oldFont"></param>
    /// <param name="newFont"></param>
    /// <returns></returns>
    protected IList<CustomXmlProperty> CompareFontProperties(Font oldFont, Font newFont)
    {
        var props = new List<CustomXmlProperty>();
        // Both fonts null gives an empty list. With only one null, that side counts as an empty
        // string, so every property of the other with non-empty text is reported.
        if (oldFont == null && newFont == null)
        {
            return props;
        }
        var type = typeof(Font);
        // Reflection covers every public Font property except those whose name contains the
        // excluded text.
        var properties = type.GetProperties();
        object oldValue;
        object newValue;
        foreach (var propertyInfo in properties)
        {
            if (!propertyInfo.Name.Contains(StringTable.asf(1286927112)))
            {
                oldValue = oldFont != null ? propertyInfo.GetValue(oldFont, null) : string.Empty;
                newValue = newFont != null ? propertyInfo.GetValue(newFont, null) : string.Empty;
                // Values are compared by their string form, so distinct objects with equal text
                // count as unchanged.
                if (!(oldValue.ToString() == newValue.ToString()))
                {
                    // Each difference yields a pair of properties, old then new, each named by a
                    // prefix plus the property name.
                    var converter = TypeDescriptor.GetConverter(propertyInfo.PropertyType);
                    var old = new CustomXmlProperty(StringTable.asf(1286927220) + propertyInfo.Name, StringTable.asf(1286927202), converter.ConvertToInvariantString(oldValue));
                    var newv = new CustomXmlProperty(StringTable.asf(1286927191) + propertyInfo.Name, StringTable.asf(1286927202), converter.ConvertToInvariantString(newValue));

                    props.Add(old);
                    props.Add(newv);

                }
            }
        }
        return props;
    }

    /// <summary>
    /// Copies the properties of source format to target format
    /// </summary>
    /// <param name="sourceFormat">The source format.</param>
    /// <param name="targetFormat">The target format.</param>
    protected void CopyListFormat(ListFormat sourceFormat, ListFormat targetFormat)
    {
        // If either format is null, nothing is copied.
        if (sourceFormat == null || targetFormat == null)
        {
            return;
        }
        targetFormat.ListLevelNumber = sourceFormat.ListLevelNumber;
        targetFormat.List = GetOrCopyList(sourceFormat.List);
    }

    /// <summary>
    /// Verifies the list exists in comparison document, creates a copy otherwise.
    /// </summary>
    /// <param name="list">The evaluation list.</param>
    /// <returns></returns>
    internal Aspose.Words.Lists.List GetOrCopyList(Aspose.Words.Lists.List list)
    {
        if (list == null)
        {
            return null;
        }
        // Copies are cached by the source list's hash code, so repeated references to one list
        // share a single copy in the comparison document.
        var hash = list.GetHashCode();
        Aspose.Words.Lists.List existingList;

        if (GetContext().ListsRefs.Contains(hash))
        {
            existingList = (Aspose.Words.Lists.List)GetContext().ListsRefs[hash];
            // A cached copy is reused only when its IsMultiLevel matches. Otherwise a new copy is
            // made.
            if (existingList.IsMultiLevel == list.IsMultiLevel)
            {
                return existingList;
            }
        }

        // The copy is added to the comparison document's own list collection.
        existingList = GetContext().Document.Lists.AddCopy(list);

        GetContext().ListsRefs.Add(hash, existingList);

        return existingList;
    }
}
