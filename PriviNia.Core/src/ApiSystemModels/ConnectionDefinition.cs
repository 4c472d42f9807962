/*
 * Describes one connection definition under a connector. Its authentication kind is used as an
 * enum in code but persisted as the enum's name in a text column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class ConnectionDefinition
    {
        public Guid ConnectorId { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        [Column("Type")]
        public string TypeString
        {
            get => Type.ToString();
            // Enum.Parse is case-sensitive here and throws on a null or unrecognized name, so the
            // stored text must match a member name exactly.
            set => Type = (ConnectionDefinitionType)Enum.Parse(typeof(ConnectionDefinitionType), value);
        }

        [NotMapped]
        public ConnectionDefinitionType Type { get; set; } = ConnectionDefinitionType.Standard;
    }
}
