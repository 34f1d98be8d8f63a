using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Groupdocs.Comparison;
using Groupdocs.Comparison.Exceptions;
using Groupdocs.Data;
using Groupdocs.Payments;
using Xunit;
using Document = Groupdocs.Data.Document;

public class PlatformTests
{
    private static readonly string Root = Path.Combine(Path.GetTempPath(), "platform-" + Guid.NewGuid().ToString("N"));
    private static readonly PlatformStore Store = PlatformStore.Register(Root);

    private static Document AddDocx(User owner, string name, string text)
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

        var error = Assert.Throws<ComparisonException>(() => ComparisonApiFacade.ScheduleComparison(user.Guid, source.Guid, target.Guid));
        Assert.Equal(ComparisonException.ErrorReason.QuotaExceeded, error.Reason);

        PaymentService.SetPaid(user.Guid, true);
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

        var error = Assert.Throws<ComparisonException>(() => ComparisonApiFacade.GetDocumentDetails(user.Guid, document.Guid.Substring(1)));
        Assert.Equal(ComparisonException.ErrorReason.InvalidParameters, error.Reason);
    }
}
