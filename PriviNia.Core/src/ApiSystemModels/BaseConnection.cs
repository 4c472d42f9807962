/*
 * Holds one stored connection record. It ties a connector and an account to a definition key,
 * keeps its configuration as a single string, and records who created and last updated it.
 */
using System;

namespace PriviNia.Core.ApiSystemModels
{
    public class BaseConnection
    {
        public Guid Id { get; set; }
        public Guid ConnectorId { get; set; }
        public int AccountId { get; set; }
        public string ConnectionDefinitionKey { get; set; }
        public string Name { get; set; }
        public string Configuration { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTimeOffset CreatedOn { get; set; }
        public Guid UpdatedBy { get; set; }
        public DateTimeOffset UpdatedOn { get; set; }
    }
}
