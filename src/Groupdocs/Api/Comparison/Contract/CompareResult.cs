using System.Runtime.Serialization;
using System.Xml.Serialization;
using Groupdocs.Api.Contract;

namespace Groupdocs.Api.Comparison.Contract
{
    /// <summary>
    /// Compare File result
    /// </summary>
    [DataContract]
    public class CompareResult : Result
    {
		/// <summary>
		/// JobId is a decimal sent as job_id.
		/// </summary>
		public CompareResult()
        {
        }


		/// <summary>
		/// Job id
		/// </summary>
		[DataMember(Name="job_id")]
		[XmlElement("job_id")]
		public decimal JobId { get; set; }

    }
}
