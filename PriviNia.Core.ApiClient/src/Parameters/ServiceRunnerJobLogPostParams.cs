using System;
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.ApiClient.Parameters
{
    /// <summary>
    /// Body of a new service runner job log (api/ServiceRunnerJobLogs).
    /// </summary>
    public class ServiceRunnerJobLogPostParams
    {
        public int ServiceConfigurationId { get; set; }

        public Guid JobId { get; set; }

        public JobStatus JobStatus { get; set; }

        public Guid? ServiceSequenceJobId { get; set; }

        public DateTime? StartDateUtc { get; set; }

        public DateTime ExpirationDateUtc { get; set; }
    }
}
