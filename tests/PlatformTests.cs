/*
 * Exercises the platform facade against documents registered in a shared PlatformStore. It covers
 * scheduling that depends on payment, document details with a check of id length, and a full cycle
 * of comparing, persisting, restoring, listing, downloading and resolving changes. Root and Store
 * are static and shared by every test here and by WebTests, so each test creates its own user and
 * uses file names that no other test uses.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Groupdocs.Comparison;
using Groupdocs.Comparison.Common;
using Groupdocs.Comparison.Exceptions;
using Groupdocs.Data;
using Groupdocs.Payments;
using Groupdocs.Storage;
using Xunit;
using Document = Groupdocs.Data.Document;

public class PlatformTests
{
    /// <summary>
    /// Gives each test run a fresh folder. It must be set before Store, and the textual order of
    /// these static fields ensures that.
    /// </summary>
    internal static readonly string Root = Path.Combine(Path.GetTempPath(), "platform-" + Guid.NewGuid().ToString("N"));
    internal static readonly PlatformStore Store = PlatformStore.Register(Root);

    /// <summary>
    /// Writes a one-paragraph DOCX named name into Root and registers it for owner; the facade
    /// calls take the Guid of the returned Document.
    /// </summary>
    internal static Document AddDocx(User owner, string name, string text)
    {
        string path = Path.Combine(Root, name);
        using (var document = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
        {
            document.AddMainDocumentPart().Document = new DocumentFormat.OpenXml.Wordprocessing.Document(new Body(new Paragraph(new Run(new Text(text)))));
        }

        return Store.AddDocument(owner, path);
    }

    [Fact]
    public void SchedulesAComparisonOnlyForAPaidUser()
    {
        User user = Store.AddUser();
        Document source = AddDocx(user, "source.docx", "one two");
        Document target = AddDocx(user, "target.docx", "one three");

        // A new user is unpaid, so scheduling throws with QuotaExceeded; after SetPaid, the same
        // call returns a positive id.
        var error = Assert.Throws<ComparisonException>(() => ComparisonApiFacade.ScheduleComparison(user.Guid, source.Guid, target.Guid));
        Assert.Equal(ComparisonException.ErrorReason.QuotaExceeded, error.Reason);

        PaymentService.SetPaid(user.Guid);
        Assert.True(ComparisonApiFacade.ScheduleComparison(user.Guid, source.Guid, target.Guid) > 0);
    }

    [Fact]
    public void DescribesARegisteredDocumentAndRefusesAnIdOfTheWrongLength()
    {
        User user = Store.AddUser();
        Document document = AddDocx(user, "details.docx", "text");

        IComparisonDocumentDetails details = ComparisonApiFacade.GetDocumentDetails(user.Guid, document.Guid);
        Assert.Equal("details.docx", details.Name);
        Assert.Equal(document.Guid, details.Guid);
        Assert.True(details.Supported);

        // Dropping the first character of a valid Guid is enough for the id to be refused as
        // InvalidParameters.
        var error = Assert.Throws<ComparisonException>(() => ComparisonApiFacade.GetDocumentDetails(user.Guid, document.Guid.Substring(1)));
        Assert.Equal(ComparisonException.ErrorReason.InvalidParameters, error.Reason);
    }

    /// <summary>
    /// A comparison of two registered documents is persisted, restored by its result id, listed and
    /// resolved; the unresolved result downloads as DOCX without change markup, the resolved one as HTML.
    /// </summary>
    [Fact]
    public void PersistsRestoresListsAndUpdatesAComparisonOfRegisteredDocuments()
    {
        User user = Store.AddUser();
        Document source = AddDocx(user, "old.docx", "The quick brown fox jumps");
        Document target = AddDocx(user, "new.docx", "The quick fox jumps high");
        // The context reads both documents through a LocalFileStorage built from Root and the
        // user's id as text.
        Context context = ComparisonContextFactory.Create(new LocalFileStorage(Root, user.Id.ToString()), "platform", user.Id, source.Guid, target.Guid);
        ComparisonApiFacade.Compare(context);

        IComparisonResult result = ComparisonApiFacade.PersistComparisonResult(context);
        Assert.Equal(new[] { source.Guid, target.Guid }, new[] { result.SourceDocumentId, result.TargetDocumentId });
        string id = result.OutputDocument.Guid;
        // Restoring by the output document's Guid rebuilds a context that points at the same
        // output file.
        Assert.Equal(context.OutputFile, ComparisonApiFacade.Restore(id).Context.OutputFile);

        ChangeInfo[] changes = ComparisonApiFacade.GetChanges(id);
        // Whitespace travels with the changed word: the deleted "brown " keeps its trailing space
        // and the inserted " high" keeps its leading one.
        Assert.Equal(new[] { "Delete:brown ", "Insert: high" }, changes.Select(c => c.Type + ":" + c.Text));
        using (var docx = WordprocessingDocument.Open(ComparisonApiFacade.LoadDocumentStream(id, "docx"), false))
        {
            Body body = docx.MainDocumentPart.Document.Body;
            Assert.Empty(body.Descendants<CustomXmlElement>());
            Assert.DoesNotContain(body.Descendants<BookmarkStart>(), b => b.Name.Value.StartsWith("GroupDocsRevision"));
        }
        // Rejecting the deletion keeps "brown " and accepting the insertion adds " high", so the
        // HTML reads "The quick brown fox jumps high"; once the changes are updated, none are left
        // to list.
        changes[0].Action = ComparisonAction.Reject;
        changes[1].Action = ComparisonAction.Accept;
        ComparisonApiFacade.UpdateChanges(id, changes);
        Assert.Empty(ComparisonApiFacade.GetChanges(id));
        using (var html = new StreamReader(ComparisonApiFacade.LoadDocumentStream(id, "html")))
        {
            Assert.Contains("<p>The quick brown fox jumps high</p>", html.ReadToEnd());
        }
    }
}
