/*
 * Log row for one run of a service sequence schedule, keyed by a unique JobId, with status, start
 * time, optional end time, expiration time and child runner log collections; LogTotals is
 * NotMapped, so it is never stored.
 */
using PriviNia.Core.ApiSystemModels;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.Scheduler
{
    public class ServiceSequenceScheduleJobLog
    {
        /// <summary>
        /// Only ServiceRunnerJobLogs is created here; RunnerJobLogs stays null on a new instance
        /// until it is assigned or loaded.
        /// </summary>
        public ServiceSequenceScheduleJobLog()
        {
            ServiceRunnerJobLogs = new List<ServiceRunnerJobLog>();
        }

        public int Id { get; set; }

        public int ServiceSequenceScheduleId { get; set; }

        [ForeignKey("ServiceSequenceScheduleId")]
        public virtual ServiceSequenceSchedule ServiceSequenceSchedule { get; set; }

        [Index("JobID", IsUnique = true)]
        public Guid JobId { get; set; }
        public JobStatus JobStatus { get; set; }

        public DateTime StartDateUtc { get; set; }
        public DateTime? EndDateUtc { get; set; }

        public DateTime ExpirationDateUtc { get; set; }

        public virtual ICollection<ServiceRunnerJobLog> ServiceRunnerJobLogs { get; set; }

        public virtual ICollection<RunnerJobLog> RunnerJobLogs { get; set; }

        [NotMapped]
        public LogTotals LogTotals { get; set; }
    }
}
