/*
 * Message that asks for a named event to be run for an organization under a job id. Parameters is
 * typed as object, so its shape is left to the receiver.
 */
using System;

namespace PriviNia.Core.Messaging
{
    public class EventRunMessage
    {
        public string OrganizationName { get; set; }

        public string EventName { get; set; }

        public object Parameters { get; set; }

        public Guid JobId { get; set; }

        public EventRunMessage() { }

        public EventRunMessage(string organizationName, string eventName, object parameters, Guid jobId)
        {
            OrganizationName = organizationName;
            EventName = eventName;
            Parameters = parameters;
            JobId = jobId;
        }
    }
}
