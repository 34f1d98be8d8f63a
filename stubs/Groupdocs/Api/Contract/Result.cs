// Stand-in for the platform's Groupdocs.Api.Contract: the base of API results.
using System.Runtime.Serialization;

namespace Groupdocs.Api.Contract
{
    /// <summary>
    /// The payload of an API response.
    /// </summary>
    [DataContract]
    public class Result
    {
    }
}
