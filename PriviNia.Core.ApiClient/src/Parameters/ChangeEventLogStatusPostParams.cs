using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.EventProcessor;

namespace PriviNia.Core.ApiClient.Parameters
{
    /// <summary>
    /// Body of api/Events/{jobId}/EventLog: the new status of an event's run by one partner.
    /// </summary>
    public class ChangeEventLogStatusPostParams
    {
        public string PartnerName { get; set; }

        public EventExecutor EventExecutor { get; set; }

        public JobStatus JobStatus { get; set; }
    }
}
