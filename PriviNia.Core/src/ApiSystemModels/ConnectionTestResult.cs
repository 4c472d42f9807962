/*
 * Records one test run of a connection: when it ran, who ran it, and the result and details as
 * free text.
 */
using System;

namespace PriviNia.Core.ApiSystemModels
{
    public class ConnectionTestResult
    {
        public Guid Id { get; set; }
        public Guid ConnectionId { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public Guid TestedBy { get; set; }
        public string Result { get; set; }
        public string Details { get; set; }
    }
}
