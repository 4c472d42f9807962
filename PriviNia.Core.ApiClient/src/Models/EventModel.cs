using System;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A queued event of an organization: the event's job, its name and its parameters.
    /// </summary>
    public class EventModel
    {
        public Guid JobId { get; set; }

        public string EventName { get; set; }

        public object Parameters { get; set; }
    }
}
