/*
 * Database record of one job run: its type and status, its start, end and expiry times, an
 * optional parent sequence log, an artifact id and configuration JSON, which ConfigurationAs
 * deserializes on demand.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.ApiSystemModels;
using Newtonsoft.Json;

namespace PriviNia.Core.Scheduler
{
    public class RunnerJobLog
    {
        public int Id { get; set; }
        public int ResourceId { get; set; }
        public JobType JobType { get; set; }
        /// <summary>
        /// Unique index, so each JobId can appear in one row only.
        /// </summary>
        [Index("JobID", IsUnique = true)]
        public Guid JobId { get; set; }
        /// <summary>
        /// Stored in a column named JobLogStatus rather than JobStatus.
        /// </summary>
        [Column("JobLogStatus")]
        public JobStatus JobStatus { get; set; }
        public DateTime? StartDateUtc { get; set; }
        public DateTime? EndDateUtc { get; set; }
        public DateTime ExpirationDateUtc { get; set; }

        public int? ServiceSequenceJobLogId { get; set; }
        [ForeignKey("ServiceSequenceJobLogId")]
        public ServiceSequenceScheduleJobLog ServiceSequenceScheduleJobLog { get; set; }

        [MaxLength(500)]
        public string ArtifactId { get; set; }

        /// <summary>
        /// Not mapped, so it is never read from or written to the table.
        /// </summary>
        [NotMapped]
        public LogTotals LogTotals { get; set; }
        public string ConfigurationJson { get; set; }

        public T ConfigurationAs<T>() where T : class
        {
            // Null or empty JSON gives null rather than being handed to Json.NET.
            if (string.IsNullOrEmpty(ConfigurationJson)) return null;
            return JsonConvert.DeserializeObject<T>(ConfigurationJson);
        }

        /// <summary>
        /// Unlike the generic overload, it passes ConfigurationJson to Json.NET with no empty check
        /// first.
        /// </summary>
        public object ConfigurationAs(Type type)
        {            
            return JsonConvert.DeserializeObject(ConfigurationJson, type);
        }
    }

    public class LogTotals
    {
        public int Error { get; set; }
        public int Warn { get; set; }
        public int Info { get; set; }
        public int Debug { get; set; }
        public int Critical { get; set; }
    }
}
