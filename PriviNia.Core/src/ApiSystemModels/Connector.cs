/*
 * Holds a connector's identity and ownership: its Guid id and key, plus integer organization,
 * system and account identifiers.
 */
using System;

namespace PriviNia.Core.ApiSystemModels
{
    /// <summary>
    /// Represents a Connector
    /// </summary>
    public class Connector
    {
        public Guid Id { get; set; }
        public string Key { get; set; }
        public int OrganizationId { get; set; }
        public int SystemId { get; set; }
        public string Name { get; set; }
        public int AccountId { get; set; }
    }
}
