// Stand-in for the platform's Groupdocs.Api.Contract: the base of API responses.
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Groupdocs.Api.Contract
{
    /// <summary>
    /// An API response: its status code and its result.
    /// </summary>
    /// <typeparam name="T">The type of the result.</typeparam>
    [DataContract]
    public class Response<T> where T : Result
    {
        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        [DataMember(Name = "code")]
        [XmlElement("code")]
        public ResponseCode Code { get; set; }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        [DataMember(Name = "result")]
        [XmlElement("result")]
        public T Result { get; set; }

        /// <summary>
        /// Gets or sets why the call failed.
        /// </summary>
        [DataMember(Name = "error_message")]
        [XmlElement("error_message")]
        public string ErrorMessage { get; set; }
    }
}
