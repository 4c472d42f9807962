/*
 * Message that asks the service runner to run one service configuration under a job id, before an
 * expiry given in UTC. The optional sequence schedule job id defaults to null, and IsAuditRun
 * defaults to false.
 */
using System;

namespace PriviNia.Core.Messaging
{
    public class ServiceRunnerRunRequest : IMessage
    {
        public Guid JobId { get; set; }

        public int ServiceConfigurationId { get; set; }

        public DateTime ExpirationDateUtc { get; set; }

        public Guid? SequenceScheduleJobId { get; set; }

        public bool IsAuditRun { get; set; }

        public ServiceRunnerRunRequest(int serviceConfigurationId, Guid jobId, DateTime expirationDateUtc, Guid? sequenceScheduleJobId = null, bool isAuditRun = false)
        {
            ServiceConfigurationId = serviceConfigurationId;
            JobId = jobId;
            ExpirationDateUtc = expirationDateUtc;
            SequenceScheduleJobId = sequenceScheduleJobId;
            IsAuditRun = isAuditRun;
        }
}
}
