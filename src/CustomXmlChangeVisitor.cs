using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Markup;
using Groupdocs.Comparison.Common;

/// <summary>
/// Walks an Aspose.Words document and collects one ChangeInfo per distinct custom XML "id", so
/// markups that share an id are merged into a single change.
/// </summary>
internal sealed class CustomXmlChangeVisitor : DocumentOperationBase
{

    private readonly List<ChangeInfo> m_changes;
    private MemoryStream m_documentStream;

    public CustomXmlChangeVisitor()
    {
        m_changes = new List<ChangeInfo>();
    }

    public MemoryStream GetDocumentStream()
    {

        return m_documentStream;
    }

    public void SetDocumentStream(MemoryStream value)
    {

        m_documentStream = value;
    }

    public override void Execute()
    {
        FileValidator.RequireNonNull("DocumentStream.Position", GetDocumentStream());
        // Rewind so Document reads the package from its first byte, whatever position earlier
        // writes or reads left behind.
        GetDocumentStream().Position = 0;

        var document = new Document(GetDocumentStream());
        document.Accept(this);
    }

    public override VisitorAction VisitCustomXmlMarkupStart(CustomXmlMarkup customXmlMarkup)
    {
        var lastChild = customXmlMarkup.LastChild;
        // A markup with no child nodes has no text to record; it is skipped, but traversal still
        // continues into it.
        if (lastChild == null)
        {
            return base.VisitCustomXmlMarkupStart(customXmlMarkup);
        }
        ProcessVisit(customXmlMarkup, lastChild);
        return base.VisitCustomXmlMarkupStart(customXmlMarkup);
    }

    private void ProcessVisit(CustomXmlMarkup customXml, Node node)
    {
        // Markups missing either the type or the id property are not changes and are ignored.
        var typeProperty = customXml.Properties[StringTable.asf(1286927056)];
        if (typeProperty == null)
        {
            return;
        }
        CustomXmlProperty id = customXml.Properties[StringTable.asf(1286927129)];
        if (id == null)
        {
            return;
        }
        // Convert.ToInt32 throws FormatException on a non-numeric id.
        var index = Convert.ToInt32(id.Value);

        // For a repeated id only this node's text is appended, unless an outer markup of the same
        // id already gave it; the type and style properties of later markups are not read.
        var existingChange = m_changes.FirstOrDefault(x => x.Id == index);
        if (existingChange != null)
        {
            for (var outer = customXml.ParentNode; outer != null; outer = outer.ParentNode)
            {
                if (outer is CustomXmlMarkup && ((CustomXmlMarkup)outer).Properties[StringTable.asf(1286927129)]?.Value == id.Value) return;
            }
            string text = node.GetText();
            existingChange.Text += text;
            return;
        }

        // Names are parsed case-insensitively, and an unknown name makes Enum.Parse throw. Style
        // properties are the new values the writer records for each changed font property (its
        // prefix, then the property name, which becomes Name).
        var changeInfo = new ChangeInfo
            {
                Id = Convert.ToInt32(id.Value),
                Text = node.GetText(),
                Type = (ChangeType) Enum.Parse(typeof (ChangeType), typeProperty.Value.ToLower(), true),
                StyleChanges =
                    customXml.Properties.Cast<CustomXmlProperty>()
                        .Where(a => a.Uri == StringTable.asf(1286927202) && a.Name.StartsWith(StringTable.asf(1286927191)))
                        .Select(a => new
                        {
                            p = a,
                            prop = a.Name.Replace(StringTable.asf(1286927191), string.Empty)}
                        )
                        .Select(a => new StyleChangeInfo
                        {
                            Operation = StyleChangeOperation.Changed,
                            Name = a.prop
                        })
                        .ToArray(),
            };
        m_changes.Add(changeInfo);
    }

    public List<ChangeInfo> GetChanges()
    {

        return m_changes;
    }
}
