using System.Web.Mvc;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// A JSON answer without the default length limit, allowed for GET requests.
    /// </summary>
    public class LargeJsonResult : JsonResult
    {
        /// <summary>
        /// Initializes the result.
        /// </summary>
        public LargeJsonResult()
        {
            JsonRequestBehavior = JsonRequestBehavior.AllowGet;
            MaxJsonLength = int.MaxValue;
        }
    }
}
