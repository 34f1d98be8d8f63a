namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Checks the viewer's licence.
    /// </summary>
    public interface ILicenseChecker
    {
        /// <summary>
        /// Tells whether the viewer is licensed for full use.
        /// </summary>
        bool CheckPiracy();
    }

    /// <summary>
    /// Checks the viewer's licence. This build has no licence, so it is always unlicensed and
    /// the viewer keeps its limits.
    /// </summary>
    public class LicenseChecker : ILicenseChecker
    {
        /// <inheritdoc />
        public bool CheckPiracy()
        {
            return false;
        }
    }
}
