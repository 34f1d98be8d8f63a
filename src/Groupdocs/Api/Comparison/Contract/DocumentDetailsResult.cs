using System.Runtime.Serialization;
using System.Xml.Serialization;
using Groupdocs.Api.Contract;

namespace Groupdocs.Api.Comparison.Contract
{
    /// <summary>
    /// Get information about file in storage result
    /// </summary>
    [DataContract]
    public class DocumentDetailsResult : Result
    {
        /// <summary>
        /// Describes one stored file. Supported is false by default until the service sets it.
        /// </summary>
        public DocumentDetailsResult()
        {
        }

        /// <summary>
        /// Document guid
        /// </summary>
        [DataMember(Name = "guid")]
        [XmlElement("guid")]
        public string Guid { get; set; }

        /// <summary>
        /// Document name
        /// </summary>
        [DataMember(Name = "name")]
        [XmlElement("name")]
        public string Name { get; set; }

        /// <summary>
        /// Document supported
        /// </summary>
        [DataMember(Name = "supported")]
        [XmlElement("supported")]
        public bool Supported { get; set; }

    }
}
