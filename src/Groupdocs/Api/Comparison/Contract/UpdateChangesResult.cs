/*
 * Carries the id of the result file produced by a changes update.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Groupdocs.Api.Contract;
using Groupdocs.Comparison.Common;

namespace Groupdocs.Api.Comparison.Contract
{
    /// <summary>
    /// Wrapped by UpdateChangesResponse, and it writes the same result_file_Id element name as
    /// ChangesResult.
    /// </summary>
    [DataContract]
    public class UpdateChangesResult : Result
     {
		public UpdateChangesResult()
        {
        }

        /// <summary>
        /// Result file Id
        /// </summary>
        [DataMember(Name="result_file_Id")]
        [XmlElement("result_file_Id")]
        public string ResultFileId { get; set; }
        
    }
}
