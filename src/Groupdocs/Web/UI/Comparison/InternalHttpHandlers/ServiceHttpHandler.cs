using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Web.Routing;
using Groupdocs.Api.Comparison.Contract;
using Groupdocs.Api.Contract;
using Groupdocs.Comparison;
using Groupdocs.Comparison.Common;
using Groupdocs.Comparison.Exceptions;

namespace Groupdocs.Web.UI.Comparison.InternalHttpHandlers
{
    /// <summary>
    /// Answers the comparison service's requests. The parameter "action" names the call:
    /// "compare" (userId, sourceFileId, targetFileId, callbackUrl), "changes" (resultFileId),
    /// "update_changes" (resultFileId; the changes as a JSON array in the body) or
    /// "document_details" (userId, guid). The answer is the call's Contract response as JSON;
    /// a failed call answers with its code Error and the message (status 400 for a refused call,
    /// 500 otherwise).
    /// </summary>
    internal sealed class ServiceHttpHandler : IHttpHandler
    {
        /// <summary>
        /// Initializes the handler of one request.
        /// </summary>
        /// <param name="routeData">The request's route data.</param>
        public ServiceHttpHandler(RouteData routeData)
        {
        }

        /// <summary>
        /// Gets false: a handler serves one request.
        /// </summary>
        public bool IsReusable
        {
            get { return false; }
        }

        /// <summary>
        /// Answers the request; an unknown action gets status 400 and no body.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            string resultFileId = request["resultFileId"];
            switch (request["action"])
            {
                case "compare":
                    Answer(context, new CompareResponse(), () => new CompareResult
                    {
                        JobId = ComparisonApiFacade.ScheduleComparison(request["userId"], request["sourceFileId"], request["targetFileId"], request["callbackUrl"])
                    });
                    break;
                case "changes":
                    Answer(context, new ChangesResponse(), () => new ChangesResult
                    {
                        ResultFileId = resultFileId,
                        Changes = ComparisonApiFacade.GetChanges(resultFileId)
                    });
                    break;
                case "update_changes":
                    Answer(context, new UpdateChangesResponse(), () =>
                    {
                        var changes = (ChangeInfo[])new DataContractJsonSerializer(typeof(ChangeInfo[])).ReadObject(request.InputStream);
                        ComparisonApiFacade.UpdateChanges(resultFileId, changes, DocumentFileLocator.GetStorageRoot());
                        return new UpdateChangesResult { ResultFileId = resultFileId };
                    });
                    break;
                case "document_details":
                    Answer(context, new DocumentDetailsResponse(), () =>
                    {
                        IComparisonDocumentDetails details = ComparisonApiFacade.GetDocumentDetails(request["userId"], request["guid"]);
                        return new DocumentDetailsResult { Guid = details.Guid, Name = details.Name, Supported = details.Supported };
                    });
                    break;
                default:
                    context.Response.StatusCode = 400;
                    break;
            }
        }

        /// <summary>
        /// Writes a response with the call's result, or with the call's error.
        /// </summary>
        private static void Answer<T>(HttpContext context, Response<T> response, Func<T> call) where T : Result
        {
            try
            {
                response.Result = call();
            }
            catch (Exception ex)
            {
                response.Code = ResponseCode.Error;
                response.ErrorMessage = ex.Message;
                context.Response.StatusCode = ex is ComparisonException ? 400 : 500;
            }

            using (var buffer = new MemoryStream())
            {
                new DataContractJsonSerializer(response.GetType()).WriteObject(buffer, response);
                context.Response.ContentType = "application/json";
                context.Response.Write(Encoding.UTF8.GetString(buffer.ToArray()));
            }
        }
    }
}
