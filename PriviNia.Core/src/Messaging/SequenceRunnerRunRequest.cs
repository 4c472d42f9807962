/*
 * Message that asks the sequence runner to run one sequence schedule, given a job id, an expiry in
 * UTC and a schedule id. The constructor's serviceSequenceId argument fills
 * ServiceSequenceScheduleId.
 */
using System;

namespace PriviNia.Core.Messaging
{
    public class SequenceRunnerRunRequest : IMessage
    {
        public Guid JobId { get; set; }
        public DateTime ExipirationDateUtc { get; set; }
        public int ServiceSequenceScheduleId { get; set; }

        public SequenceRunnerRunRequest(Guid jobId, DateTime expirationDateUtc, int serviceSequenceId)
        {
            JobId = jobId;
            ExipirationDateUtc = expirationDateUtc;
            ServiceSequenceScheduleId = serviceSequenceId;
        }
    }
}
