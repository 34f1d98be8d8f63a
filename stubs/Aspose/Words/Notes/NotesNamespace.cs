// Stand-in for Aspose.Words.Notes (not used: paid licence): AsposeContext imports the namespace but
// uses none of its types, so it holds only this internal marker.
namespace Aspose.Words.Notes
{
    /// <summary>
    /// Makes the namespace exist for the importing file.
    /// </summary>
    internal static class NotesNamespace
    {
    }
}
