/*
 * Defines the result payloads for comparison changes. One names the result, source and target
 * files by id and name, and the other names only a result file; both carry the change list. Each
 * property uses one snake-case name for both data contract and XML serialization. Changes is
 * written as a changes element that wraps one change element per entry.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Groupdocs.Api.Contract;
using Groupdocs.Comparison.Common;

namespace Groupdocs.Api.Comparison.Contract
{
    /// <summary>
    /// Carried as the result of ChangesResponse through Response&lt;ChangesResult&gt;, so its
    /// fields appear inside the comparison_changes_response root.
    /// </summary>
    [DataContract]
    public class ChangesResult : Result
    {
        public ChangesResult()
        {
        }

        /// <summary>
        /// Result file Id
        /// </summary>
        [DataMember(Name="result_file_Id")]
        [XmlElement("result_file_Id")]
        public string ResultFileId { get; set; }

        /// <summary>
        /// Source file Id
        /// </summary>
        [DataMember(Name="source_file_Id")]
        [XmlElement("source_file_Id")]
        public string SourceFileId { get; set; }
  
        /// <summary>
        /// Target file Id
        /// </summary>
        [DataMember(Name="target_file_Id")]
        [XmlElement("target_file_Id")]
        public string TargetFileId { get; set; }
  
        /// <summary>
        /// Source file name
        /// </summary>
        [DataMember(Name = "source_file_name")]
        [XmlElement("source_file_name")]
        public string SourceFileName { get; set; }

        /// <summary>
        /// Target file name
        /// </summary>
        [DataMember(Name="target_file_name")]
        [XmlElement("target_file_name")]
        public string TargetFileName { get; set; }

        /// <summary>
        /// Changes metadata
        /// </summary>
        [DataMember(Name = "changes")]
        [XmlArray("changes"), XmlArrayItem("change")]
        public ChangeInfo[] Changes { get; set; }

    }

    /// <summary>
    /// Wrapped by ChangesResponseDownloadable, which uses the same comparison_changes_response root
    /// name as ChangesResponse, so the root element alone does not tell the two payloads apart.
    /// </summary>
    [DataContract]
    public class ChangesResultDownloadable : Result
    {
        public ChangesResultDownloadable()
        {
        }

        /// <summary>
        /// Result file name
        /// </summary>
        [DataMember(Name = "result_file_name")]
        [XmlElement("result_file_name")]
        public string ResultFileName { get; set; }

        /// <summary>
        /// Changes metadata
        /// </summary>
        [DataMember(Name = "changes")]
        [XmlArray("changes"), XmlArrayItem("change")]
        public ChangeInfo[] Changes { get; set; }

    }

}
