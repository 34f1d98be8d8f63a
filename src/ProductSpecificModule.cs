/// <summary>
/// Names the Word comparison writes into its result and the readers of that result look for.
/// </summary>
internal static class ProductSpecificModule
{
    /// <summary>
    /// The custom XML property (no namespace) holding a changed run's character style name.
    /// </summary>
    public const string StyleChangeProperty = "styleName";

    /// <summary>
    /// The start of the name of the bookmark around each change; the change index follows.
    /// </summary>
    public const string ChangesPrefix = "GroupDocsRevision";
}
