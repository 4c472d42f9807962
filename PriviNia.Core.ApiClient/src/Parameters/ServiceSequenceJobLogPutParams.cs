using System;
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.ApiClient.Parameters
{
    /// <summary>
    /// Body of a service sequence job log update: its end and final status.
    /// </summary>
    public class ServiceSequenceJobLogPutParams
    {
        public DateTime? EndDateUtc { get; set; }

        public JobStatus JobStatus { get; set; }
    }
}
