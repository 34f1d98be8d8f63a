using System.Runtime.Serialization;
using System.Xml.Serialization;
using Groupdocs.Api.Contract;

namespace Groupdocs.Api.Comparison.Contract
{
    /// <summary>
    /// The root name has no "comparison_" prefix and must match ResponseName.UpdateChanges.
    /// </summary>
    [DataContract(Name = "update_comparison_changes_response")]
    [XmlRoot("update_comparison_changes_response", Namespace = "")]
    public class UpdateChangesResponse : Response<UpdateChangesResult>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateChangesResponse"/> class.
        /// </summary>
        public UpdateChangesResponse() 
        {
            Code = ResponseCode.Ok;
        }
    }
}
