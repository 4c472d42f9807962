/*
 * Last reported state of a machine running the connector service: its name, address, login, an
 * optional organization link, and a .NET Framework version string. The time, version, status and
 * connection id are each kept twice, once unsuffixed and once with a Main suffix, as independent
 * nullable fields. The nested classes are message shapes: one carries a zipped log file and the
 * other carries the exception when a log request fails, and each is tagged with the requesting
 * user and connection id.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class ConnectorServiceCallHomeInfo
    {
        public int Id { get; set; }

        public string ComputerName { get; set; }
        public string IpAddress { get; set; }

        public string LoginName { get; set; }
        public string LoginOrganization { get; set; }

        [ForeignKey("Organization_Id")]
        public Organization Organization { get; set; }
        public int? Organization_Id { get; set; }

        public DateTime? LastCallHomeDateUtc { get; set; }

        public string ConnectorServiceVersion { get; set; }

        public ConnectorServiceStatus? ConnectorServiceStatus { get; set; }

        public string SignalRConnectionId { get; set; }

        public DateTime? LastCallHomeDateUtcMain { get; set; }

        public string ConnectorServiceVersionMain { get; set; }

        public ConnectorServiceStatus? ConnectorServiceStatusMain { get; set; }

        public string SignalRConnectionIdMain { get; set; }

        public string MaxDotNetFrameworkVersion { get; set; }

        public class LogMessage
        {
            public byte[] ZipFile { get; set; }
            public string RequestingUserName { get; set; }
            public string ConnectionId { get; set; }
        }

        public class LogFailedMessage
        {
            public string RequestingUserName { get; set; }
            public Exception Exception { get; set; }
            public string ConnectionId { get; set; }
        }
    }
}
