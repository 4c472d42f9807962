/*
 * Summarizes a service by name and type, with the start time and status of its last run, all of
 * which are nullable except the name.
 */
using System;

namespace PriviNia.Core.ApiSystemModels
{
    public class ServiceConfigurationInfo
    {
        public string ServiceName { get; set; }
        public ServiceType? ServiceType { get; set; }
        public DateTime? LastRunStartDateTimeUtc { get; set; }
        public JobStatus? LastRunStatus { get; set; }
    }

}
