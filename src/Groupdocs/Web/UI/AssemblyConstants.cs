namespace Groupdocs.Web.UI
{
    /// <summary>
    /// Facts about this assembly.
    /// </summary>
    public static class AssemblyConstants
    {
        /// <summary>
        /// The product name.
        /// </summary>
        public const string Product = "Groupdocs.Comparison";
    }
}
