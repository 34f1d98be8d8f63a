// Stand-in for the platform's Groupdocs.Web.Helpers: names of the configuration sections that
// switch request handling on or off.
namespace Groupdocs.Web.Helpers
{
    /// <summary>
    /// Names shared by the web parts.
    /// </summary>
    public static class WebUtils
    {
        /// <summary>
        /// The configuration section of the viewer's requests.
        /// </summary>
        public const string GroupDocsViewerSectionName = "groupdocsViewer";

        /// <summary>
        /// The configuration section of file downloads.
        /// </summary>
        public const string InterfaceFileSectionName = "groupdocsInterfaceFile";
    }
}
