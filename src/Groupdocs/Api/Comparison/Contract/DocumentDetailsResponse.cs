/*
 * Wraps a DocumentDetailsResult, holding a stored document's guid, name and supported flag, as the
 * comparison_document_details_response message under both serializers; new instances start with
 * code Ok.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Groupdocs.Api.Contract;

namespace Groupdocs.Api.Comparison.Contract
{
    /// <summary>
    /// Get information about file in storage
    /// </summary>
    [XmlRoot("comparison_document_details_response", Namespace = "")]
    [DataContract(Name = "comparison_document_details_response")]
    public class DocumentDetailsResponse : Response<DocumentDetailsResult>
    {
        public DocumentDetailsResponse()
        {
            Code = ResponseCode.Ok;
        }
    }

}
