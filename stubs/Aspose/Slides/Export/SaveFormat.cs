// Stand-in for Aspose.Slides.Export (not used: paid licence): formats a presentation can be saved in.
namespace Aspose.Slides.Export
{
    /// <summary>
    /// Formats a presentation can be saved in.
    /// </summary>
    public enum SaveFormat
    {
        Pdf
    }
}
