/*
 * Wraps a CompareResult, which holds the job id, as the comparison_compare_response message for
 * both data contract and XML serializers.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Groupdocs.Api.Contract;

namespace Groupdocs.Api.Comparison.Contract
{
    /// <summary>
    /// Compare File response 
    /// </summary>
    [DataContract(Name = "comparison_compare_response")]
    [XmlRoot("comparison_compare_response", Namespace = "")]
    public class CompareResponse : Response<CompareResult>
    {
        public CompareResponse() 
        {
            Code = ResponseCode.Ok;
        }
    }
}
