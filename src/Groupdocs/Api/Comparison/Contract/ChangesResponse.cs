using System.Runtime.Serialization;
using System.Xml.Serialization;
using Groupdocs.Api.Contract;
using Groupdocs.Comparison.Common;

namespace Groupdocs.Api.Comparison.Contract
{
    /// <summary>
    /// Both response classes share this contract and root name, so a client cannot tell the result
    /// type from the name alone.
    /// </summary>
    [DataContract(Name = "comparison_changes_response")]
    [XmlRoot("comparison_changes_response", Namespace = "")]
    public class ChangesResponse : Response<ChangesResult>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangesResponse"/> class.
        /// </summary>
        public ChangesResponse() 
        {
            // New responses start as Ok.
            Code = ResponseCode.Ok;
        }
    }

    /// <summary>
    /// Changes response 
    /// </summary>
    [DataContract(Name = "comparison_changes_response")]
    [XmlRoot("comparison_changes_response", Namespace = "")]
    public class ChangesResponseDownloadable : Response<ChangesResultDownloadable>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangesResponseDownloadable"/> class.
        /// </summary>
        public ChangesResponseDownloadable()
        {
            // New responses start as Ok.
            Code = ResponseCode.Ok;
        }
    }
}
