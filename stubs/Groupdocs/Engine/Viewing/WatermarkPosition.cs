// Stand-in for the platform's viewer engine (Groupdocs.Engine.Viewing): the placement of a page
// watermark.
namespace Groupdocs.Engine.Viewing
{
    /// <summary>
    /// Where a watermark is drawn on a page.
    /// </summary>
    public enum WatermarkPosition
    {
        /// <summary>
        /// Across the page from corner to corner.
        /// </summary>
        Diagonal = 0
    }
}
