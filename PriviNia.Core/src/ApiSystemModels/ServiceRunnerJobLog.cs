/*
 * Logs one run of a service configuration: a unique job id, its status, start, end and expiry
 * times, and the configuration JSON used. It also has an optional link to the sequence schedule
 * job log that the run belongs to, and deserializes its configuration on demand.
 */
using PriviNia.Core.Plugins;
using PriviNia.Core.Scheduler;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    
    public class ServiceRunnerJobLog : IConfigurable
    {
        public int Id { get; set; }
        public int ServiceConfigurationId { get; set; }
        [ForeignKey(nameof(ServiceConfigurationId))]
        public virtual ServiceConfigurationBase ServiceConfiguration { get; set; }

        [Index("JobID", IsUnique =true)]
        public Guid JobId { get; set; }
        /// <summary>
        /// The enum is stored in a column named ServiceRunnerJobLogStatus, not JobStatus.
        /// </summary>
        [Column("ServiceRunnerJobLogStatus")]
        public JobStatus JobStatus { get; set; }
        public DateTime? StartDateUtc { get; set; }
        public DateTime? EndDateUtc { get; set; }
        public DateTime ExpirationDateUtc { get; set; }

        public int? ServiceSequenceJobLogId { get; set; }

        [ForeignKey(nameof(ServiceSequenceJobLogId))]
        public ServiceSequenceScheduleJobLog ServiceSequenceScheduleJobLog { get; set; }

        /// <summary>
        /// NotMapped means LogTotals lives only in memory and is never saved.
        /// </summary>
        [NotMapped]
        public LogTotals LogTotals { get; set; }

        public string ConfigurationJson { get; set; }

        public T ConfigurationAs<T>() where T : class
        {
            // Null or empty JSON returns null, since T is a class; whitespace-only text still goes
            // to the deserializer.
            if (!string.IsNullOrEmpty(ConfigurationJson))
            {
                return JsonConvert
                    .DeserializeObject<T>(ConfigurationJson);
            }
            return default(T);
        }
        public object ConfigurationAs(Type type)
        {
            // This overload has no emptiness check, so ConfigurationJson is passed to the
            // deserializer as is.
            return JsonConvert
                .DeserializeObject(ConfigurationJson, type);
        }



    }
}
