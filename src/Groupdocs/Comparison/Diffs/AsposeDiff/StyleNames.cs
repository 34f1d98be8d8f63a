namespace Groupdocs.Comparison.Diffs.AsposeDiff
{
    /// <summary>
    /// Names of the styles the Word comparison adds to its result: "Run" names are character
    /// styles, "Para" names paragraph styles.
    /// </summary>
    internal static class StyleNames
    {
        public const string InsertedRunName = "Comparison Inserted Run";
        public const string InsertedParaName = "Comparison Inserted Paragraph";
        public const string DeletedRunName = "Comparison Deleted Run";
        public const string DeletedParaName = "Comparison Deleted Paragraph";
        public const string StyleChangedRunName = "Comparison Style Changed Run";
        public const string StyleChangedParaName = "Comparison Style Changed Paragraph";
    }
}
