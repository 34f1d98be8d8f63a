namespace Groupdocs.Web.UI.Comparison
{
    /// <summary>
    /// Settings of the comparison's client files and services.
    /// </summary>
    public static class GroupdocsComparisonSettings
    {
        /// <summary>
        /// Gets the URL prefix of the comparison's routes: "" or segments each followed by
        /// "/", with no leading "/" or "~".
        /// </summary>
        public static string ClientFilesPrefix { get; } = "gd-comparison/";

        /// <summary>
        /// Gets the version of this assembly, the folder of the embedded client files in their
        /// virtual paths.
        /// </summary>
        public static string GetVersionNumber()
        {
            return typeof(GroupdocsComparisonSettings).Assembly.GetName().Version.ToString();
        }
    }
}
