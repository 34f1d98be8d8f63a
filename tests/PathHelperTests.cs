/*
 * Checks PathHelper.GetRelativePath. A trailing separator on the base makes no difference, and a
 * path that is already relative comes back unchanged. A path beside the base gains ".." segments,
 * and a null base raises a ComparisonException with reason InvalidParameters.
 */
using System.IO;
using Groupdocs.Comparison.Exceptions;
using Groupdocs.Comparison.Helpers;
using Xunit;

public class PathHelperTests
{
    [Fact]
    public void GivesThePathRelativeToTheBaseDirectory()
    {
        // The spaces in both names check that spaces pass through unchanged.
        string root = Path.Combine(Path.GetTempPath(), "storage root");
        string file = Path.Combine(root, "results", "my file.docx");

        Assert.Equal(Path.Combine("results", "my file.docx"), PathHelper.GetRelativePath(root, file));
        Assert.Equal(Path.Combine("results", "my file.docx"), PathHelper.GetRelativePath(root + Path.DirectorySeparatorChar, file));
    }

    [Fact]
    public void KeepsRelativePathsAndRefusesANullBase()
    {
        Assert.Equal(Path.Combine("a", "b.docx"), PathHelper.GetRelativePath("/base", Path.Combine("a", "b.docx")));
        Assert.Equal(Path.Combine("..", "other", "x.docx"), PathHelper.GetRelativePath("/data/root", "/data/other/x.docx"));

        var error = Assert.Throws<ComparisonException>(() => PathHelper.GetRelativePath(null, "/data/x.docx"));
        Assert.Equal(ComparisonException.ErrorReason.InvalidParameters, error.Reason);
    }
}
