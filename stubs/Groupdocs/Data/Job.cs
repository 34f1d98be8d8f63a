// Stand-in for the platform's Groupdocs.Data job record.
using System;

namespace Groupdocs.Data
{
    /// <summary>
    /// A scheduled job.
    /// </summary>
    public class Job
    {
        /// <summary>
        /// Gets or sets the id, given when the job is scheduled.
        /// </summary>
        public decimal Id { get; set; }

        /// <summary>
        /// Gets or sets the id of the owner.
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// Gets or sets the actions to run.
        /// </summary>
        public int ActionsMask { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Gets or sets the origin.
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// Gets or sets the output formats.
        /// </summary>
        public string OutputFormats { get; set; }

        /// <summary>
        /// Gets or sets the time of the request.
        /// </summary>
        public DateTime RequestedTime { get; set; }

        /// <summary>
        /// Gets or sets whether only links are given back.
        /// </summary>
        public bool IsUrlOnly { get; set; }

        /// <summary>
        /// Gets or sets whether the results are mailed.
        /// </summary>
        public bool EmailResults { get; set; }

        /// <summary>
        /// Gets or sets the address called when the job ends.
        /// </summary>
        public string CallbackUrl { get; set; }
    }

    /// <summary>
    /// States of a job.
    /// </summary>
    public enum JobStatus
    {
        Processing
    }
}
