/*
 * Message that asks for an audit run between two named systems for one organization. It is
 * identified by a job id and carries an expiry time in UTC, plus the audit type and the database
 * type to use.
 */
using System;

namespace PriviNia.Core.Messaging
{
    public class AuditRunRequest : IMessage
    {
        public Guid JobId { get; set; }

        public string OrganizationName { get; set; }

        public DateTime ExpirationUtc { get; set; }
        public string SystemOneName { get; set; }
        public string SystemTwoName { get; set; }
        public AuditType AuditType { get; set; }
        public AuditDatabaseType DatabaseType { get; set; }

        /// <summary>
        /// Lets a serializer build an empty instance and then fill the public setters when the
        /// message is read back.
        /// </summary>
        public AuditRunRequest() { }

        public AuditRunRequest(Guid jobId, string organizationName, DateTime expirationUtc, string systemOneName, string systemTwoName, AuditType auditType, AuditDatabaseType databaseType)
        {
            JobId = jobId;
            OrganizationName = organizationName;
            ExpirationUtc = expirationUtc;
            SystemOneName = systemOneName;
            SystemTwoName = systemTwoName;
            AuditType = auditType;
            DatabaseType = databaseType;
        }
    }
}
