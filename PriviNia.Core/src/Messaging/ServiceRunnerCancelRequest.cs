/*
 * Message that asks the service runner to cancel the job identified by JobId.
 */
using System;

namespace PriviNia.Core.Messaging
{
    public class ServiceRunnerCancelRequest : IMessage
    {
        public Guid JobId { get; set; }

        public ServiceRunnerCancelRequest() { }

        public ServiceRunnerCancelRequest(Guid jobId)
        {
            JobId = jobId;
        }
    }
}
