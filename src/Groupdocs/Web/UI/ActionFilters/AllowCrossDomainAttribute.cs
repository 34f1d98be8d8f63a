using System;
using System.Web;
using System.Web.Mvc;

namespace Groupdocs.Web.UI.ActionFilters
{
    /// <summary>
    /// Lets pages of other origins call the actions: adds the cross-origin headers to each
    /// response and answers a preflight (OPTIONS) request with them alone.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class AllowCrossDomainAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// Adds the headers before the action runs, and ends a preflight request.
        /// </summary>
        /// <param name="filterContext">The action's context.</param>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpResponseBase response = filterContext.HttpContext.Response;
            response.AppendHeader("Access-Control-Allow-Origin", "*");
            response.AppendHeader("Access-Control-Allow-Methods", "GET, POST, OPTIONS");
            response.AppendHeader("Access-Control-Allow-Headers", "Content-Type");

            if (string.Equals(filterContext.HttpContext.Request.HttpMethod, "OPTIONS", StringComparison.OrdinalIgnoreCase))
            {
                filterContext.Result = new EmptyResult();
            }
        }
    }
}
