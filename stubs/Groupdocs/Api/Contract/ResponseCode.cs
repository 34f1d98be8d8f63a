// Stand-in for the platform's Groupdocs.Api.Contract: the status codes of API responses.
namespace Groupdocs.Api.Contract
{
    /// <summary>
    /// How an API call ended.
    /// </summary>
    public enum ResponseCode
    {
        /// <summary>
        /// The call succeeded.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// The call failed.
        /// </summary>
        Error = 1
    }
}
